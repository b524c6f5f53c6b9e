namespace ASP
{
    /// <summary>
    /// 頁面的ApplicationInstance型別 (不另放Global.asax, 以免與ASP.NET產生的同名類別衝突)
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
