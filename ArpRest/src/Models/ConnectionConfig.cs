using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    /// <summary>
    /// The host's connection reply. Each field appears twice in different letter case, so the
    /// deserializer can fill whichever spelling the host sends.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectionConfig : BaseSerializer<ConnectionConfig>
    {
        public string username { get; set; }
        public string password { get; set; }

        /// <summary>
        ///  <para>DBTYPE_MSSQL = 0,  </para>
        ///    <para>  DBTYPE_ORACLE = 1, </para>
        ///   <para> DBTYPE_INTERBASE = 4, </para>
        ///   <para> DBTYPE_POSTGRE = 8, </para>
        /// </summary>
        public long dbtype { get; set; }

        /// <summary>
        ///  Connection server name
        /// </summary>
        public string servername { get; set; }

        /// <summary>
        ///  Database name
        /// </summary>
        public string dbname { get; set; }

        /// <summary>
        /// Case variants of the fields above. Which ones get filled depends on the JSON the host
        /// returns.
        /// </summary>
        public string userName { get; set; }
        public string passWord { get; set; }

        /// <summary>
        ///  <para>DBTYPE_MSSQL = 0,  </para>
        ///    <para>  DBTYPE_ORACLE = 1, </para>
        ///   <para> DBTYPE_INTERBASE = 4, </para>
        ///   <para> DBTYPE_POSTGRE = 8, </para>
        /// </summary>
        public int DBType { get; set; } //int32

        /// <summary>
        ///  Connection server name
        /// </summary>
        public string serverName { get; set; }

        /// <summary>
        ///  Database name
        /// </summary>
        public string DBName { get; set; }
    }
}
