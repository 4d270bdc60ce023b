using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Moq;

namespace Tests
{
    /// <summary>Test helper: a request context with a working session, as the site gives a controller.</summary>
    public static class Web
    {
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
