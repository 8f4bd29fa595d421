/*
 * HTTP handler that passes each request and response to BarCodeWeb.Render and reports itself as
 * reusable across requests.
 */
using System.Web;
using System.Web.SessionState;

namespace BraraTia.BarCode
{
    public class BarCodeHandler : IHttpHandler
    {
        public BarCodeHandler() {}
        public void ProcessRequest(HttpContext context) {
            BarCodeWeb.Render(context.Request, context.Response);
        }
        public bool IsReusable {
            get {
                return true;
            }
        }
    }
}
