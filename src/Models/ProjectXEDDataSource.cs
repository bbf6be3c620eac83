/*
 * Names the possible data stores, with None as the default value.
 */
using ProjectXEDWeb.Models.Interface;
using System.Web;

namespace ProjectXEDWeb.Models
{
    public enum ProjectXEDDataSource { None, TestSource, LocalSQL, AzureUATSQL, AzureProdSQL  }
}
