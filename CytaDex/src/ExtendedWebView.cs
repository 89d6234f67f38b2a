using Xamarin.Forms;

namespace CytaDex
{
    /// <summary>
    /// A web view that shows a piece of HTML with a given background and alignment.
    /// </summary>
    public class ExtendedWebView : WebView
    {
        public ExtendedWebView GetExtendedWebView(string html, string backgroundColor, string textAlign)
        {
            Source = new HtmlWebViewSource
            {
                Html = "<html><body style=\"background-color:" + backgroundColor + ";text-align:" + textAlign + "\">" + html + "</body></html>"
            };
            return this;
        }
    }
}
