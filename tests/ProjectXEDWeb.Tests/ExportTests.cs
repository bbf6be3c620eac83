/*
 * Checks file exports and the captcha image by calling controller actions under a signed-in
 * request and reading back what Site.Sent flushed to the test Response: the headers as text and
 * the body as bytes. Grid exports receive the grid's column model as JSON. Sheet turns the first
 * worksheet of an Excel body into pipe-joined rows, header row first, so that whole tables can be
 * compared as strings. The PDF test searches the raw content stream of page one for text-show
 * operators.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using ClosedXML.Excel;
using iTextSharp.text.pdf;
using ProjectXEDWeb.Controllers;
using ProjectXEDWeb.Models.Test;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Procedure;
using Syncfusion.JavaScript;
using Xunit;

namespace ProjectXEDWeb.Tests
{
    public class ExportTests
    {
        [Fact]
        public void AdminExportsActiveTraineesToExcel()
        {
            // Email has no headerText, so its header cell is expected to fall back to the field
            // name.
            new AdminController().As(Site.Admin).ExportTraineesToExcel("{\"columns\":[{\"field\":\"FirstName\",\"headerText\":\"First name\"},{\"field\":\"Email\"}]}");

            Response sent = Site.Sent();
            Assert.Contains("attachment; filename=Export.xlsx", sent.Headers);
            // The expected rows are the header followed by every active trainee, in the data
            // layer's own order.
            Assert.Equal(
                new[] { "First name|Email" }.Concat(new TAdminData().ActiveTrainees().Select(t => t.FirstName + "|" + t.Email)),
                Sheet(sent));
        }

        [Fact]
        public void TraineesProcedureExportShowsProcedureAssessorAndHospitalNames()
        {
            string traineeId = Site.Account(Site.Trainee).Id;
            var assessor = Site.Account(Site.Assessor);
            var hospital = new TAdminData().ActiveHospitals()[2];
            // This adds an unapproved entry with a known assessor and hospital, so the export has
            // to resolve both foreign keys to names.
            new TProcedure().Add(new List<ProcedureTraineeViewModel> { new ProcedureTraineeViewModel { Id = BaseViewModel.NewId(), ProcedureID = new TProcedure().Procedures()[20].Id, TraineeID = traineeId, AssessorID = assessor.Id, CompletedAtHospitalID = hospital.Id } });

            // foreignKeyField and foreignKeyValue ask the export to replace the stored Id with the
            // matching record's LastName or HospitalName.
            new ProcedureController().As(Site.Trainee).ExportProcedureTraineeToExcel(
                "{\"columns\":[{\"field\":\"AssessorApproved\",\"headerText\":\"Approved\"},{\"field\":\"ProcedureID\",\"headerText\":\"Procedure\"}," +
                "{\"field\":\"AssessorID\",\"headerText\":\"Assessor\",\"foreignKeyField\":\"Id\",\"foreignKeyValue\":\"LastName\"}," +
                "{\"field\":\"CompletedAtHospitalID\",\"headerText\":\"Hospital\",\"foreignKeyField\":\"Id\",\"foreignKeyValue\":\"HospitalName\"}]}");

            string[] rows = Sheet(Site.Sent());
            // The Procedure column is expected to be exported as ProcedureLabel and to hold labels
            // rather than ProcedureID values.
            Assert.Equal("Approved|ProcedureLabel|Assessor|Hospital", rows[0]);
            Assert.Equal(new TProcedure().ProceduresByTraineeForExport(traineeId).Select(p => p.ProcedureLabel), rows.Skip(1).Select(r => r.Split('|')[1]));
            // AssessorApproved was never set on the new entry, so it is exported as the bool
            // default, False.
            Assert.Contains("False|" + new TProcedure().Procedures()[20].Label + "|" + assessor.LastName + "|" + hospital.HospitalName, rows);
        }

        [Fact]
        public void TraineeExportsAssessmentsToPdf()
        {
            new WBAController().As(Site.Trainee).ExportTraineesWBAToPdf("{\"columns\":[{\"field\":\"Subject\",\"headerText\":\"Booked as\"},{\"field\":\"AssessmentTypeName\",\"headerText\":\"Type\"}]}");

            Response sent = Site.Sent();
            var pdf = new PdfReader(sent.Body.ToArray());
            // Each PDF text run appears as a literal string followed by the Tj operator, and these
            // are what the assertions search for.
            string page = Encoding.ASCII.GetString(pdf.GetPageContent(1));
            Assert.Contains("attachment; filename=Export.pdf", sent.Headers);
            Assert.Contains("(Booked as)Tj", page);
            foreach (var assessment in new TWBAData().GetTraineeWBA(Site.Account(Site.Trainee).Id))
            {
                Assert.Contains("(" + assessment.Subject + ")Tj", page);
            }
        }

        [Fact]
        public void CaptchaAnswersAnImage()
        {
            // An anonymous request is enough for the captcha refresh.
            var image = (FileContentResult)new UserController().As(null).Refresh(new CaptchaParams());

            Assert.Equal("image/png", image.ContentType);
            // Decoding the bytes as a bitmap proves they form a real image, and the width check
            // pins its size.
            using (var bitmap = new Bitmap(new MemoryStream(image.FileContents)))
            {
                Assert.Equal(150, bitmap.Width);
            }
        }

        private static string[] Sheet(Response sent)
        {
            using (var workbook = new XLWorkbook(new MemoryStream(sent.Body.ToArray())))
            {
                // Each used row is read from column 1 to its last used cell, so blank cells inside
                // a row still produce empty fields between the pipes.
                return workbook.Worksheet(1).RowsUsed().Select(r => string.Join("|", r.Cells(1, r.LastCellUsed().Address.ColumnNumber).Select(c => c.GetString()))).ToArray();
            }
        }
    }
}
