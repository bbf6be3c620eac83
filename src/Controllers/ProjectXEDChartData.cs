/*
 * Builds Syncfusion chart configurations from data fetched through DataManager: a pie of user
 * counts by type, a per-trainee column chart of WBA assessments grouped by assessment type and
 * month, and a pair of procedure charts returned under the TRAINEE_HISTORY and TRAINEE_TIMELINE
 * keys. Every point is a ChartColumnData whose xName and yName the series read through their XName
 * and YName settings. AddDataByTime counts repeated x values into one point, SortandAddTime orders
 * date points and inserts zero points for missing months, and GetRandomColour gives each series a
 * fill not already in use.
 */
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.WBA;
using Syncfusion.JavaScript.DataVisualization;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.ViewModels.Procedure;
using ProjectXEDWeb.Utility;

namespace ProjectXEDWeb.Controllers
{
    public class ProjectXEDChartData
    {
        /// <summary>
        /// Keys of the dictionary returned by TraineeProgress, under which callers find the bar
        /// chart and the timeline chart.
        /// </summary>
        public const string TRAINEE_HISTORY = "traineehistory";
        public const string TRAINEE_TIMELINE = "traineetimeline";

        public static IDictionary<string, ChartsProperties> TraineeProgress(object traineeId)
        {
            List<ChartColumnData> completedProcByGroup = new List<ChartColumnData>();
            List<ChartColumnData> notcompletedProcByGroup = new List<ChartColumnData>();
            List<ChartColumnData> approvedAttemptsByTime = new List<ChartColumnData>();
            List<ChartColumnData> nonapprovedAttemptsByTime = new List<ChartColumnData>();

            DataManager db = new DataManager();
            foreach (ProcedureTraineeViewModel ptvm in db.ProcedureData.ProceduresByTrainee(traineeId))
            {
            }

            // Both timelines are sorted and month-filled before ProcedureByTime reads them, so
            // months without attempts still appear as zero points.
            SortandAddTime(approvedAttemptsByTime);
            SortandAddTime(nonapprovedAttemptsByTime);

            ChartsProperties chartByGroup = ProcedureByGroup(completedProcByGroup, notcompletedProcByGroup);

            return new Dictionary<string, ChartsProperties>
            {
                { TRAINEE_HISTORY, chartByGroup },
                { TRAINEE_TIMELINE, ProcedureByTime(approvedAttemptsByTime, nonapprovedAttemptsByTime) }
            };
            
        }

        

        /// <summary>
        /// Looks for a point whose xName Equals the given value, so string labels match by content.
        /// A new point starts at 1 plus yShifting, and a later match adds 1 by parsing the current
        /// yName text. For example, labels Jan, Jan, Mar with a shift of 0 give Jan:2 and Mar:1.
        /// </summary>
        private static void AddDataByTime(List<ChartColumnData> columnDataList, object xValue, double yShifting)
        {
            ChartColumnData columnData = columnDataList.Find(t => t.xName.Equals(xValue));

            if (columnData == null)
            {
                columnDataList.Add(new ChartColumnData(xValue, 1.0 + yShifting));
            }
            else
            {
                columnData.yName = (double.Parse(columnData.yName.ToString()) + 1.0);
            }
        }

        /// <summary>
        /// Expects every xName to be a DateTime because of the casts below. An empty list has no
        /// first or last point, so nothing happens.
        /// </summary>
        private static void SortandAddTime(List<ChartColumnData> chartColumnData)
        {
            // Comparer<object>.Default compares the boxed DateTimes chronologically, so the first
            // and last entries are the earliest and latest dates.
            chartColumnData.Sort((a, b) => Comparer<object>.Default.Compare(a.xName, b.xName));
            var startDate = chartColumnData.FirstOrDefault();
            var endDate = chartColumnData.LastOrDefault();

            if (startDate != null && endDate != null)
            {
                DateTime currentDate = (DateTime)startDate.xName;

                // Steps one month at a time from the earliest date and adds a 0 point for each
                // step with no exact DateTime match. For example, points on the 15th of January
                // and of April add points on the 15th of February and of March. Added points go at
                // the end of the list, after the sorted ones.
                while (currentDate.AddMonths(1) <= (DateTime)endDate.xName)
                {
                    // AddMonths clamps to the month's length and the loop continues from the
                    // clamped value, so a start on January 31 steps to February 28 or 29 and then
                    // to the 28th or 29th of later months.
                    currentDate = currentDate.AddMonths(1);
                    if (!chartColumnData.Exists(t => (DateTime)t.xName == currentDate))
                    {
                        chartColumnData.Add(new ChartColumnData(currentDate, 0));
                    }
                }
            }
        }
        /// <summary>
        /// Scatter chart of approved and waiting attempts over time, with its y axis fixed from 0
        /// up to just above the largest count.
        /// </summary>
        private static ChartsProperties ProcedureByTime(List<ChartColumnData> approvedAttemptsByTime, List<ChartColumnData> nonapprovedAttemptsByTime)
        {
            ChartsProperties chart = new ChartsProperties();

            chart.PrimaryXAxis.Title.Text = "Month/Year";
            chart.PrimaryXAxis.LabelFormat = "dd-MMM-yy";

            // Takes the largest yName over both lists. When both are empty, Max yields null,
            // ToString then throws, and the catch leaves maxValue null.
            object maxValue = approvedAttemptsByTime.Union(nonapprovedAttemptsByTime).Max(t => t.yName);

            try
            {
                // Parsing the text accepts any boxed number. Math.Round uses banker's rounding
                // before 1 is added as headroom, so 2.6 becomes 4 and 2.5 becomes 3. On failure
                // maxValue keeps its unrounded value.
                maxValue = Math.Round(decimal.Parse(maxValue.ToString())) + 1;
            }
            catch (Exception)
            { }

            chart.PrimaryYAxis.Range.Interval = 1;
            chart.PrimaryYAxis.Range.Min = 0;
            chart.PrimaryYAxis.Range.Max = maxValue;

            chart.PrimaryYAxis.Title.Text = "Procedure Attempts";

            Series series1 = new Series
            {
                DataSource = approvedAttemptsByTime,
                Name = "Approved",
                Fill = "green"
            };
            Series series2 = new Series
            {
                DataSource = nonapprovedAttemptsByTime,
                Name = "Waiting Approval",
                Fill = "orange"
            };
            chart.CommonSeriesOptions.Type = SeriesType.Scatter;
            chart.CommonSeriesOptions.XName = "xName";
            chart.CommonSeriesOptions.YName = "yName";
            chart.CommonSeriesOptions.EnableAnimation = true;
            chart.CanResize = true;
            // The name the chart uses for the function it calls as each series renders.
            chart.SeriesRendering = "seriesRender";
            chart.CommonSeriesOptions.Marker.Size.Height = 10;
            chart.CommonSeriesOptions.Marker.Size.Width = 10;
            chart.CommonSeriesOptions.Border.Width = 10;
            chart.CommonSeriesOptions.Opacity = 0.50;

            chart.Series.Add(series1);
            chart.Series.Add(series2);

            for (int i = 0; i < chart.Series.Count; i++)
            {
                // The chart fills the placeholders with each point's x and y values and its series
                // name.
                chart.Series[i].Tooltip.Format = "#point.x# : #point.y# #series.name#";
            }

            return chart;
        }

        /// <summary>
        /// Bar chart of attempts per procedure. Only the y interval is fixed; the axis range is
        /// left to the chart.
        /// </summary>
        private static ChartsProperties ProcedureByGroup(List<ChartColumnData> completedProcedure, List<ChartColumnData> notCompletedProcedure)
        {
            ChartsProperties chart = new ChartsProperties();
            Series series1 = new Series();
            Series series2 = new Series();

            chart.PrimaryXAxis.Title.Text = "Procedure";
            chart.PrimaryYAxis.Range.Interval = 1;
            chart.PrimaryYAxis.Title.Text = "No of Attempts";

            series1.DataSource = completedProcedure;
            series1.Name = "Approved";
            series1.Fill = "green";

            series2.DataSource = notCompletedProcedure;
            series2.Name = "Waiting Approval";
            series2.Fill = "orange";

            chart.Series.Add(series1);
            chart.Series.Add(series2);
            chart.CommonSeriesOptions.Type = SeriesType.Bar;
            chart.CommonSeriesOptions.XName = "xName";
            chart.CommonSeriesOptions.YName = "yName";
            chart.CommonSeriesOptions.EnableAnimation = true;
            chart.CommonSeriesOptions.Opacity = 0.50;
            chart.CanResize = true;
            chart.SeriesRendering = "seriesRender";

            return chart;
        }




        /// <summary>
        /// Pie chart counting every user exactly once. Trainee is checked before Accessor, so a
        /// user with both flags counts as a trainee, and a user with neither counts as inactive.
        /// </summary>
        public static ChartsProperties UserTypeChartProperties()
        {
            ChartsProperties chart = new ChartsProperties();
            Series series1 = new Series();
            chart.PrimaryXAxis.Title.Text = "Type";

            List<ChartColumnData> list = new List<ChartColumnData>();

            // Take Trainees
            DataManager dm = new DataManager();
            IList<UserViewModel> users = dm.AdminData.AllUsers();
            int trainees = 0;
            int assessors = 0;
            int inactive = 0;
            foreach (UserViewModel user in users)
            {
                if (user.Trainee)
                {
                    trainees++;
                }
                else if (user.Accessor)
                {
                    assessors++;
                }
                else
                {
                    inactive++;
                }
            }


            // Each label carries its count, for example "Trainees(12)", so the pie shows numbers
            // without a tooltip.
            list.Add(new ChartColumnData(String.Format("{0}({1})", "Trainees", trainees), trainees));
            list.Add(new ChartColumnData(String.Format("{0}({1})", "Assessors", assessors), assessors));
            list.Add(new ChartColumnData(String.Format("{0}({1})", "Inactive users", inactive), inactive));

            series1.DataSource = list;
            series1.XName = "xName";
            series1.YName = "yName";
            series1.EnableAnimation = true;
            series1.Type = SeriesType.Pie;
            chart.Series.Add(series1);
            
            return chart;
        }

        /// <summary>
        /// Column chart of a trainee's WBA assessments. There is one series per assessment type
        /// name, with one point per month counting that month's assessments.
        /// </summary>
        public static ChartsProperties HomePageTrainee(object traineeId)
        {
            DataManager dm = new DataManager();
            Dictionary<string, List<ChartColumnData>> dictionary = new Dictionary<string, List<ChartColumnData>>();

            List<ChartColumnData> approvedPoints = new List<ChartColumnData>();
            List<ChartColumnData> nonapprovedPoints = new List<ChartColumnData>();

            // These two keys are always present and become series even when no assessment type
            // name matches them and their lists stay empty.
            dictionary.Add("Approved Attempt", approvedPoints);
            dictionary.Add("Non-approved Attempt", nonapprovedPoints);

            foreach (WBAAssessmentViewModel wvm in dm.WBAData.GetTraineeWBA(traineeId))
            {
                string titleKey = wvm.AssessmentTypeName;
                if (titleKey != null)
                {
                    if (!dictionary.ContainsKey(titleKey))
                    {
                        dictionary.Add(titleKey, new List<ChartColumnData>());
                    }
                    // Assessments are bucketed by a "MMM-yy" string of the first day of their
                    // month. Two assessments of one type in a month and one in the next give
                    // points of 2 and 1. Labels are strings, so SortandAddTime is not used here
                    // and points keep the order in which months first appear.
                    string monthLabel = new DateTime(wvm.StartTime.Year, wvm.StartTime.Month, 1, 0, 0, 0).ToString("MMM-yy");
                    AddDataByTime(dictionary[titleKey], monthLabel, 0);
                }
            }

            ChartsProperties chart = new ChartsProperties();

            chart.PrimaryXAxis.Title.Text = "Month/Year";
            chart.PrimaryXAxis.LabelFormat = "MMM-yy";

            // Flattens every series to find the largest count. With no points at all, Max yields
            // null and the catch below leaves maxValue null.
            object maxValue = dictionary.Values.SelectMany(x => x).Max(t => t.yName);

            try
            {
                maxValue = Math.Round(decimal.Parse(maxValue.ToString())) + 1;
            }
            catch (Exception)
            { }

            chart.PrimaryYAxis.Range.Interval = 1;
            chart.PrimaryYAxis.Range.Min = 0;
            chart.PrimaryYAxis.Range.Max = maxValue;

            chart.PrimaryYAxis.Title.Text = "Trainee Data";

            // Every fill chosen is added to this list, so each later series is given a different
            // colour.
            List<string> ignoreList = new List<string>();
            ignoreList.Add("white");

            foreach (string colName in dictionary.Keys)
            {
                Series series = new Series();

                series.DataSource = dictionary[colName];
                series.Name = colName;
                series.Fill = GetRandomColour(ignoreList);
                ignoreList.Add(series.Fill);

                chart.Series.Add(series);
            }

            chart.CommonSeriesOptions.Type = SeriesType.Column;
            chart.CommonSeriesOptions.XName = "xName";
            chart.CommonSeriesOptions.YName = "yName";
            chart.CommonSeriesOptions.EnableAnimation = true;
            chart.CanResize = true;
            chart.SeriesRendering = "seriesRender";
            chart.CommonSeriesOptions.Marker.Size.Height = 10;
            chart.CommonSeriesOptions.Marker.Size.Width = 10;
            chart.CommonSeriesOptions.Border.Width = 10;
            chart.CommonSeriesOptions.Opacity = 0.50;

            for (int i = 0; i<chart.Series.Count; i++)
            {
                chart.Series[i].Tooltip.Format = "#point.x# : #point.y# #series.name#";
            }

            return chart;
        }

        /// <summary>
        /// Picks random KnownColor values until one's name is not in the ignore list, then returns
        /// that name. The loop ends only when such a name turns up.
        /// </summary>
        private static string GetRandomColour(IList<string> ignore)
        {
            KnownColor[] names = (KnownColor[])Enum.GetValues(typeof(KnownColor));

            string colorName = string.Empty;

            do
            {
                var random = new Random();
                colorName = Color.FromKnownColor(names[random.Next(names.Length)]).Name;
            }
            while (ignore.Contains(colorName));

            return colorName;
        }
    }
}
