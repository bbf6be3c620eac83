/*
 * Stores one WBA assessment: its type, start and end times, subject, notes and trainee. AllDay,
 * Recurrence and RecurrenceRule are fixed, read-only values with no setters, so EF does not map
 * them and the operators do not copy them. Converting to the view model fills a missing start or
 * end time with the current local time and copies the type name from the nested type. Converting
 * back turns the view model times into offsets and rebuilds the nested type and trainee through
 * their own operators.
 */
using ProjectXEDWeb.ViewModels.WBA;
using System;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class WBAAssessment : EntityModel
    {
        public String AssessmentTypeId { get; set; }
        public virtual WBAAssesmentType AssessmentType { get; set; }


        //CORE OPTIONS FOR ALL ASSESSMENTS
        public DateTimeOffset? StartDateTimeOffset { get; set; }
        public DateTimeOffset? EndDateTimeOffset { get; set; }
        public String Subject { get; set; }
        public String Notes { get; set; }
        /// <summary>
        /// Constant values with no setter; changing them means changing these getters.
        /// </summary>
        public Boolean AllDay { get { return false; } }
        public Int32 Recurrence { get { return 0; } }
        public String RecurrenceRule { get { return null; } }

        public String TraineeId { get; set; }
        public virtual ProjectXEDWeb.Models.Sql.Data.UserAccount Trainee { get; set; }

        public static implicit operator WBAAssessmentViewModel(WBAAssessment dataModel)
        {
            if(dataModel == null)
            {
                return null;
            }

            var vm = new WBAAssessmentViewModel()
            {
                Id = dataModel.Id,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                UpdatedAt = dataModel.UpdatedAt,

                AssessmentType = (WBAAssesmentTypeViewModel)dataModel.AssessmentType,
                AssessmentTypeID = dataModel.AssessmentTypeId
            };

            // Null whenever AssessmentType is null, even if AssessmentTypeId is set.
            vm.AssessmentTypeName = dataModel.AssessmentType == null ? null : dataModel.AssessmentType.TypeName;


            // A null end becomes DateTime.Now, so the view model cannot tell a missing time from
            // the current one. .DateTime drops the offset and keeps the clock time, with Kind
            // Unspecified. Example: 09:00 at +10:00 becomes 09:00, not converted to the server's
            // zone.
            vm.EndTime = dataModel.EndDateTimeOffset == null ? DateTime.Now : dataModel.EndDateTimeOffset.Value.DateTime;
            vm.Notes = dataModel.Notes;
            // Same handling as the end time. When both are null, the two separate Now reads leave
            // the end no later than the start.
            vm.StartTime = dataModel.StartDateTimeOffset == null ? DateTime.Now : dataModel.StartDateTimeOffset.Value.DateTime;
            vm.Subject = dataModel.Subject;

            vm.Trainee = (ViewModels.Account.UserAccountViewModel)dataModel.Trainee;
            vm.TraineeId = dataModel.TraineeId;

            return vm;
        }

        public static implicit operator WBAAssessment(WBAAssessmentViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            // The DateTime times convert implicitly to offsets, and an Unspecified time is given
            // the server's local offset. Example: 09:00 read from +10:00 returns as 09:00 +00:00
            // on a server set to UTC.
            return new WBAAssessment()
            {
                Id = viewModel.Id,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                UpdatedAt = viewModel.UpdatedAt,

                AssessmentType = (WBAAssesmentType)viewModel.AssessmentType,
                AssessmentTypeId = viewModel.AssessmentTypeID,
                EndDateTimeOffset = viewModel.EndTime,
                Notes = viewModel.Notes,
                StartDateTimeOffset = viewModel.StartTime,
                Subject = viewModel.Subject,
                Trainee = (UserAccount)viewModel.Trainee,
                TraineeId = viewModel.TraineeId
            };

        }

    }
}
