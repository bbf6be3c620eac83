// Stand-in for Syncfusion Essential JS 1 (not served here): grid export to Excel and PDF, handed on
// to ClosedXML and iTextSharp.LGPLv2.Core.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using ClosedXML.Excel;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Syncfusion.JavaScript.DataSources;
using Syncfusion.JavaScript.Models;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel2010 }
}

namespace Syncfusion.EJ.Export
{
    public enum ExportTheme { FlatSaffron, Bootstrap3 }

    /// <summary>
    /// Writes the rows as an .xlsx attachment to the current response: one column for each grid
    /// column, its header over the rows' values.
    /// </summary>
    public class ExcelExport
    {
        /// <summary>
        /// This stub ignores version, isHideColumnIncluded, isTemplateColumnIncluded and theme, and
        /// writes every grid column with only a bold header row, whereas Syncfusion's export styles
        /// by the theme and leaves out hidden columns unless isHideColumnIncluded is true.
        /// </summary>
        public void Export(GridProperties gridProperties, IEnumerable dataSource, string fileName, Syncfusion.XlsIO.ExcelVersion version, bool isHideColumnIncluded, bool isTemplateColumnIncluded, ExportTheme theme)
        {
            List<string[]> table = GridTable.Build(gridProperties, dataSource);
            using (var workbook = new XLWorkbook())
            using (var output = new MemoryStream())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Export");
                for (int row = 0; row < table.Count; row++)
                {
                    for (int column = 0; column < table[row].Length; column++)
                    {
                        sheet.Cell(row + 1, column + 1).Value = table[row][column];
                    }
                }
                sheet.Row(1).Style.Font.Bold = true;
                workbook.SaveAs(output);
                GridTable.Send(fileName, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", output.ToArray());
            }
        }
    }

    /// <summary>
    /// Writes the rows as a PDF table attachment to the current response.
    /// </summary>
    public class PdfExport
    {
        /// <summary>
        /// As in the Excel export, isHideColumnIncluded, isTemplateColumnIncluded and theme are
        /// ignored here, unlike Syncfusion's PDF export, which applies them.
        /// </summary>
        public void Export(GridProperties gridProperties, IEnumerable dataSource, string fileName, bool isHideColumnIncluded, bool isTemplateColumnIncluded, ExportTheme theme)
        {
            List<string[]> table = GridTable.Build(gridProperties, dataSource);
            using (var output = new MemoryStream())
            {
                var document = new Document(PageSize.A4.Rotate(), 20, 20, 20, 20);
                PdfWriter.GetInstance(document, output);
                document.Open();
                var pdfTable = new PdfPTable(Math.Max(1, table[0].Length)) { WidthPercentage = 100, HeaderRows = 1 };
                Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9);
                Font cellFont = FontFactory.GetFont(FontFactory.HELVETICA, 9);
                for (int row = 0; row < table.Count; row++)
                {
                    foreach (string cell in table[row])
                    {
                        pdfTable.AddCell(new Phrase(cell, row == 0 ? headerFont : cellFont));
                    }
                }
                document.Add(pdfTable);
                document.Close();
                GridTable.Send(fileName, "application/pdf", output.ToArray());
            }
        }
    }

    internal static class GridTable
    {
        /// <summary>
        /// The header row, then a row of display texts for each item.
        /// </summary>
        internal static List<string[]> Build(GridProperties gridProperties, IEnumerable dataSource)
        {
            List<Column> columns = gridProperties.Columns;
            var table = new List<string[]> { columns.Select(c => c.HeaderText ?? c.Field).ToArray() };
            foreach (object item in dataSource)
            {
                table.Add(columns.Select(c => Text(Display(c, DataOperations.Value(item, c.Field)))).ToArray());
            }
            return table;
        }

        private static object Display(Column column, object value)
        {
            var items = column.DataSource as IEnumerable;
            if (items == null || column.ForeignKeyField == null || column.ForeignKeyValue == null)
            {
                return value;
            }
            object match = items.Cast<object>().FirstOrDefault(i => Equals(Text(DataOperations.Value(i, column.ForeignKeyField)), Text(value)));
            return match == null ? null : DataOperations.Value(match, column.ForeignKeyValue);
        }

        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        internal static void Send(string fileName, string contentType, byte[] content)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            response.BinaryWrite(content);
        }
    }
}
