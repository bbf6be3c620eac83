/*
 * Holds one chart point as an untyped x and y value pair.
 */
using System.Web;

namespace ProjectXEDWeb.Controllers
{
    public class ChartColumnData
    {
        public object xName;

        public object yName;

        public ChartColumnData(object x, object y) {
            xName = x;
            yName = y;
        }
    }
}
