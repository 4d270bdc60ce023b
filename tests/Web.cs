using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Moq;
using Xunit;

// the tests share one database, and Mono's configuration swap below must not race a test
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Test helper: a request context with a working session, as the site gives a controller.</summary>
    public static class Web
    {
        /// <summary>
        /// Mono's System.Web swaps the configuration system for its own the first time it reads its
        /// settings (a new HttpCookie does); unhosted, that one sees no connection strings. Letting
        /// it swap once here and putting the tests' App.config back keeps both working.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepTheTestsConfiguration()
        {
            foreach (var section in new[] { "entityFramework", "system.data", "connectionStrings" })
            {
                ConfigurationManager.GetSection(section);
            }
            var fields = new[] { typeof(ConfigurationManager), typeof(ConfigurationSettings) }
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)).ToList();
            var values = fields.Select(f => f.GetValue(null)).ToList();
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            new HttpCookie("swap");
            for (int i = 0; i < fields.Count; i++)
            {
                fields[i].SetValue(null, values[i]);
            }
        }

        public static Mock<HttpContextBase> Context(string path = "~/")
        {
            var items = new Dictionary<string, object>();
            var session = new Mock<HttpSessionStateBase>();
            session.Setup(s => s[It.IsAny<string>()]).Returns((string k) => items.ContainsKey(k) ? items[k] : null);
            session.SetupSet(s => s[It.IsAny<string>()] = It.IsAny<object>()).Callback((string k, object v) => items[k] = v);
            var request = new Mock<HttpRequestBase>();
            request.Setup(r => r.AppRelativeCurrentExecutionFilePath).Returns(path);
            var context = new Mock<HttpContextBase>();
            context.Setup(c => c.Session).Returns(session.Object);
            context.Setup(c => c.Request).Returns(request.Object);
            return context;
        }

        public static T With<T>(this T controller, HttpContextBase context) where T : Controller
        {
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return controller;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
