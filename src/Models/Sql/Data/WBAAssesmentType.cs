/*
 * Names a type of WBA assessment and holds the assessments of that type. Each implicit operator
 * copies the id, timestamps, deleted flag and TypeName, returns null for null input and leaves the
 * WBAAssessments collection behind.
 */
using ProjectXEDWeb.ViewModels.WBA;
using System;
using System.Collections.Generic;

namespace ProjectXEDWeb.Models.Sql.Data
{
    public class WBAAssesmentType : EntityModel
    {
        public String TypeName { get; set; }


        /// <summary>
        /// Not virtual, so EF does not lazy-load it, and neither operator below fills it.
        /// </summary>
        public ICollection<WBAAssessment> WBAAssessments { get; set; }




        public static implicit operator WBAAssesmentTypeViewModel(WBAAssesmentType dataModel)
        {
            if (dataModel == null)
            {
                return null;
            }

            return new WBAAssesmentTypeViewModel()
            {
                Id = dataModel.Id,
                CreatedAt = dataModel.CreatedAt,
                Deleted = dataModel.Deleted,
                UpdatedAt = dataModel.UpdatedAt,

                TypeName = dataModel.TypeName
            };
        }

        public static implicit operator WBAAssesmentType(WBAAssesmentTypeViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }



            // Produces a new object no context is tracking, even when Id matches a stored type.
            return new WBAAssesmentType() {
                Id = viewModel.Id,
                CreatedAt = viewModel.CreatedAt,
                Deleted = viewModel.Deleted,
                UpdatedAt = viewModel.UpdatedAt,

                TypeName = viewModel.TypeName
            };
        }


    }
}
