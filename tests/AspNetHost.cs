using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using Newtonsoft.Json;
using ZalviRex.Project.BusinessLayer;
using ZalviRex.Project.DataLayer;
using Zalvirex.Project.BusinessLayer;

namespace ZalviRex.Tests
{
    /// <summary>
    /// Runs the jobs as the hosting web application does: in an ASP.NET application made in-process
    /// over a web root with the example's Web.config, the mail templates at ~/Static/ and the
    /// assemblies in bin/. Arguments and results cross into it as JSON.
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        private static AspNetHost host;

        /// <summary>
        /// Calls the job, a public method of ZalvirexBL (created over HiiNDL) or, named
        /// "UserBL.Method", of UserBL, within a request.
        /// </summary>
        public static T Call<T>(string job, params object[] arguments)
        {
            if (host == null)
            {
                host = Create();
            }
            return JsonConvert.DeserializeObject<T>(host.Invoke(job, arguments.Select(a => JsonConvert.SerializeObject(a)).ToArray()));
        }

        private static AspNetHost Create()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            string root = Path.Combine(Path.GetTempPath(), "zalvirex-web-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            Directory.CreateDirectory(Path.Combine(root, "Static"));
            foreach (string file in Directory.GetFiles(output, "*.dll"))
            {
                File.Copy(file, Path.Combine(root, "bin", Path.GetFileName(file)));
            }
            foreach (string file in Directory.GetFiles(Path.Combine(output, "Static")))
            {
                File.Copy(file, Path.Combine(root, "Static", Path.GetFileName(file)));
            }
            File.Copy(Path.Combine(output, "Web.config"), Path.Combine(root, "Web.config"));
            return (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", root);
        }

        public string Invoke(string job, string[] arguments)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
            object target = job.StartsWith("UserBL.") ? new UserBL() : (object)new ZalvirexBL(new HiiNDL());
            MethodInfo method = target.GetType().GetMethod(job.Replace("UserBL.", ""));
            object[] values = method.GetParameters().Select((parameter, i) => JsonConvert.DeserializeObject(arguments[i], parameter.ParameterType)).ToArray();
            return JsonConvert.SerializeObject(method.Invoke(target, values));
        }
    }
}
