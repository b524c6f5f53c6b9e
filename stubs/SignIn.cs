// Stand-in for the hospital's sign-in service: every session is signed in to the hospital
// named by appSetting "SignIn.Hospital". Production signs users in and fills Session["UserInfo"] itself.
using System.Web;
using System.Web.Configuration;
using BaseClass;

public class SignIn : IHttpModule
{
    public void Init(HttpApplication app)
    {
        app.PostAcquireRequestState += (sender, e) =>
        {
            if (app.Context.Session != null && app.Context.Session["UserInfo"] == null)
            {
                app.Context.Session["UserInfo"] = new UserInfo { login_SysType = WebConfigurationManager.AppSettings["SignIn.Hospital"] };
            }
        };
    }

    public void Dispose() { }
}
