/*
 * Chooses which data-access implementation the app uses, per call. Each property returns a
 * SQL-backed object when the configured source is one of the three SQL sources, and a test object
 * otherwise. The source is read from the ProjectXEDDataSource app setting and cached in a static
 * field shared by every DataManager. Every property access builds a fresh implementation object,
 * so the test classes keep their records in static lists to share state between accesses.
 */
using ProjectXEDWeb.Models.Sql;
using ProjectXEDWeb.Models.Test;
using System.Configuration;

namespace ProjectXEDWeb.Models
{
    public class DataManager
    {
        /// <summary>
        /// Each getter overwrites its field before returning it, so a field never supplies an
        /// object built by an earlier access.
        /// </summary>
        private Interface.IAuthentication _authentication;
        private Interface.IAdminData _adminData;
        private Interface.IProcedure _procedure;
        private Interface.IWBAData _wbaData;
        /// <summary>
        /// Static, so the source resolved through one instance holds for all instances in the
        /// process.
        /// </summary>
        private static ProjectXEDDataSource _dataSource;

        #region Datasource

        internal Interface.IAuthentication Authentication
        {
            get
            {
                // LocalSQL, AzureUATSQL and AzureProdSQL share one SQL implementation, while
                // TestSource and any other value fall to the in-memory test class.
                switch (DataSource)
                {
                    case ProjectXEDDataSource.LocalSQL:
                    case ProjectXEDDataSource.AzureUATSQL:
                    case ProjectXEDDataSource.AzureProdSQL:
                        _authentication = new SqlAuthentication();
                        break;
                    default:
                        _authentication = new TAuthentication();
                        break;
                }
                return _authentication;
            }
        }

        internal Interface.IAdminData AdminData
        {
            get
            {
                switch (DataSource)
                {
                    case ProjectXEDDataSource.LocalSQL:
                    case ProjectXEDDataSource.AzureUATSQL:
                    case ProjectXEDDataSource.AzureProdSQL:
                        _adminData = new SqlAdminData();
                        break;
                    default:
                        _adminData = new TAdminData();
                        break;
                }
                return _adminData;
            }
        }

        internal Interface.IProcedure ProcedureData
        {
            get
            {
                switch (DataSource)
                {
                    case ProjectXEDDataSource.LocalSQL:
                    case ProjectXEDDataSource.AzureUATSQL:
                    case ProjectXEDDataSource.AzureProdSQL:
                        _procedure = new SqlProcedure();
                        break;
                    default:
                        _procedure = new TProcedure();
                        break;
                }
                return _procedure;
            }
        }

        internal Interface.IWBAData WBAData
        {
            get
            {
                switch (DataSource)
                {
                    case ProjectXEDDataSource.LocalSQL:
                    case ProjectXEDDataSource.AzureUATSQL:
                    case ProjectXEDDataSource.AzureProdSQL:
                        _wbaData = new SqlWBAData();
                        break;
                    default:
                        _wbaData = new TWBAData();
                        break;
                }
                return _wbaData;
            }
        }
        
        private static ProjectXEDDataSource DataSource
        {
            get
            {
                // The setting is read only while the cached value is None; after that, later calls
                // return the cached value without consulting the setting.
                if (_dataSource == ProjectXEDDataSource.None)
                {
                    string source = ConfigurationManager.AppSettings["ProjectXEDDataSource"];
                    // Matching is exact and case-sensitive against the enum names: 'LocalSQL'
                    // selects LocalSQL, while 'localsql', a blank value or a missing key all reach
                    // the else branch.
                    if (source == ProjectXEDDataSource.LocalSQL.ToString())
                    {
                        _dataSource = ProjectXEDDataSource.LocalSQL;
                    }
                    else if (source == ProjectXEDDataSource.AzureUATSQL.ToString())
                    {
                        _dataSource = ProjectXEDDataSource.AzureUATSQL;
                    }
                    else if (source == ProjectXEDDataSource.AzureProdSQL.ToString())
                    {
                        _dataSource = ProjectXEDDataSource.AzureProdSQL;
                    }
                    else
                    {
                        // An unrecognised or absent setting selects the test classes rather than
                        // failing.
                        _dataSource = ProjectXEDDataSource.TestSource;
                    }
                }

                return _dataSource;
            }
        }

        #endregion Datasource
    }
}
