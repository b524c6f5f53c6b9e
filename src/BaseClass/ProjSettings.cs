/*
 * Reads two named connection strings from configuration, builds JSON message objects for the
 * client, and fetches the signed-in UserInfo from session state.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Script.Serialization;

namespace BaseClass
{
    public class ProjSettings
    {
        public enum MsgKinds { MSG_2, MSG_4 }

        public static ConnectionStringSettings GetOdbcConnSettings()
        {
            // Gives null when the name is not in configuration, which makes DB.CreateDB throw.
            return ConfigurationManager.ConnectionStrings["OdbcConn"];
        }

        public static ConnectionStringSettings GetSqlClientConnSettings()
        {
            return ConfigurationManager.ConnectionStrings["SqlClientConn"];
        }

        public static string GenMsgObj(MsgKinds kind, string sMsg)
        {
            // Example: GenMsgObj(MsgKinds.MSG_2, "OK") gives {"kind":"MSG_2","msg":"OK"}, with the
            // enum written as its name.
            return new JavaScriptSerializer().Serialize(new Dictionary<string, string> { { "kind", kind.ToString() }, { "msg", sMsg } });
        }

        public static string GenMsgObj(MsgKinds kind, string sValue, string sMsg)
        {
            return new JavaScriptSerializer().Serialize(new Dictionary<string, string> { { "kind", kind.ToString() }, { "value", sValue }, { "msg", sMsg } });
        }
    }

    public class UserInfo
    {
        /// <summary>登入者的醫院代碼</summary>
        public string login_SysType { get; set; }

        public static UserInfo GetCurrent()
        {
            // Gives null when nothing is stored under "UserInfo" in the session.
            return (UserInfo)HttpContext.Current.Session["UserInfo"];
        }
    }
}
