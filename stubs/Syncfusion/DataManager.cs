// Stand-in for Syncfusion Essential JS 1 (not served here): the query a grid posts, and the captcha.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.Mvc;

namespace Syncfusion.JavaScript
{
    /// <summary>
    /// The query a grid posts as JSON: {skip, take, sorted, where, search}.
    /// </summary>
    public class DataManager
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public List<WhereFilter> Where { get; set; }
        public List<Sort> Sorted { get; set; }
        public List<SearchFilter> Search { get; set; }
    }

    /// <summary>
    /// One sort key; Direction is "ascending" or "descending".
    /// </summary>
    public class Sort
    {
        public string Name { get; set; }
        public string Direction { get; set; }
    }

    /// <summary>
    /// A condition on one field, or, when IsComplex, Predicates joined by Condition ("and"/"or").
    /// Operators: equal, notequal, greaterthan, greaterthanorequal, lessthan, lessthanorequal,
    /// contains, startswith, endswith.
    /// </summary>
    public class WhereFilter
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
        public bool IgnoreCase { get; set; }
        public bool IsComplex { get; set; }
        public string Condition { get; set; }
        public List<WhereFilter> Predicates { get; set; }
    }

    /// <summary>
    /// A key searched for in any of Fields with Operator (contains when none is given).
    /// </summary>
    public class SearchFilter
    {
        public List<string> Fields { get; set; }
        public string Key { get; set; }
        public string Operator { get; set; }
        public bool IgnoreCase { get; set; }
    }

    public enum FilterOperatorType { Contains }

    public class CaptchaParams
    {
    }

    public static class CaptchaExtensions
    {
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private static readonly Random Random = new Random();

        /// <summary>
        /// A fresh PNG image of five random characters.
        /// </summary>
        public static ActionResult CaptchaActions(CaptchaParams parameters)
        {
            var text = new char[5];
            lock (Random)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    text[i] = Characters[Random.Next(Characters.Length)];
                }
            }
            using (var image = new Bitmap(150, 50))
            using (var graphics = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold))
            using (var output = new MemoryStream())
            {
                graphics.Clear(Color.WhiteSmoke);
                graphics.DrawString(new string(text), font, Brushes.DarkSlateGray, 10, 6);
                image.Save(output, ImageFormat.Png);
                return new FileContentResult(output.ToArray(), "image/png");
            }
        }
    }
}
