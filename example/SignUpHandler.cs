using System.Web;
using Newtonsoft.Json;
using ZalviRex.Project.BusinessLayer;
using ZalviRex.Project.Contracts;
using ZalviRex.Project.DataLayer;
using ZalviRex.Project.Objects;

namespace ZalviRex.Example
{
    /// <summary>
    /// GET /signup?email=...&amp;name=...&amp;password=... signs that user up (the two sign-up mails go
    /// out), signs them in and answers the user as JSON.
    /// </summary>
    public class SignUpHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            IZalvirexBL zalvirexBL = new ZalvirexBL(new HiiNDL());
            User user = new User { EmailId = context.Request["email"], FirstName = context.Request["name"], UserName = context.Request["name"], Password = context.Request["password"], isNewUser = true };
            zalvirexBL.SetUserInfo(user);
            User signedIn = zalvirexBL.GetUserDetails(null, new SignIn { EmailId = user.EmailId, Password = user.Password });
            context.Response.ContentType = "application/json";
            context.Response.Write(JsonConvert.SerializeObject(signedIn));
        }
    }
}
