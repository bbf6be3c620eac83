/*
 * Declares an empty class with no fields, properties or methods.
 */
using System.Web;

namespace ProjectXEDWeb.Models.Interface
{
    public class IChartData
    {

    }
}
