/*
 * Models for host config replies: UserConfig parses the user config, UserCount parses the
 * appCounter reply, and UserRight parses each entry of the userRights list. All are read by
 * AppHelper's getters. UserConfig keeps user, company, branch, terminal, firm, language and
 * application details, plus a web temp path.
 */
using ArpRest.LogoApp.Common;
using System.Runtime.InteropServices;

namespace ArpRest.LogoApp.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class UserConfig : BaseSerializer<UserConfig>
    {
        public string Username { get; set; }
        public int UserId { get; set; }
        public string UserPass { get; set; }
        public string Company { get; set; }
        public int Branch { get; set; }
        public string SSOToken { get; set; }
        public string UserName { get; set; }
        public int TermNr { get; set; }
        public int TermUserNr { get; set; }

        /// <summary>
        ///  <para>DBTYPE_MSSQL = 0,  </para>
        ///    <para>  DBTYPE_ORACLE = 1, </para>
        ///   <para> DBTYPE_INTERBASE = 4, </para>
        ///   <para> DBTYPE_POSTGRE = 8, </para>
        /// </summary>
        public int DBType { get; set; } //int32

        public string FYStart { get; set; }
        public int AppNr { get; set; }
        public int FirmNr { get; set; }
        public int LangNr { get; set; }
        public string AppVersion { get; set; }
        public string AppSerial { get; set; }
        public string WebTempPath { get; set; }
    }

    public class UserCount
    {
        public int type { get; set; }
        public int value { get; set; }
    }

    public class UserRight
    {
        public int tag { get; set; }
    }
}
