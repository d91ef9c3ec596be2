/*
 * Runs Form1 end to end against a FeedServer. It points the process-wide default proxy at the
 * server so that the form's request reaches it. Then it picks a category, clicks Load and pumps
 * the message loop, because the form applies its updates through BeginInvoke. Last, it checks the
 * request line and the shown results. The original proxy is restored in finally.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace FlyOnTheWall.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void LoadButton_ShowsTheTickersAndCountOfTheChosenCategory()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (var server = new FeedServer { Page = "<a class='anchors_link'>(AAPL)</a><a class='anchors_link'>(TSLA)</a>" })
            using (var form = new Form1())
            {
                // A request sent through a proxy puts the full URL in its request line, so
                // Requests[0] holds the path and query string.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
                try
                {
                    form.Show();
                    ((ComboBox)form.Controls["comboBox1"]).SelectedItem = "Hot Stocks";
                    ((Button)form.Controls["button1"]).PerformClick();
                    Control textBox = form.Controls["textBox1"];
                    for (DateTime end = DateTime.Now.AddSeconds(10); textBox.Text == "" && DateTime.Now < end; )
                        Application.DoEvents();
                    // An extra pass lets any update still queued with BeginInvoke run before the
                    // label is read.
                    Application.DoEvents();

                    Assert.Contains("getAllNews.php?", server.Requests[0]);
                    // The space in the category is sent as %20. The trailing space marks where the
                    // URL ends and " HTTP/1.1" begins.
                    Assert.Contains("&typeString=Hot%20Stocks ", server.Requests[0]);
                    Assert.Equal("AAPL\r\nTSLA\r\n", textBox.Text);
                    Assert.Equal("2", form.Controls["label1"].Text);
                }
                finally
                {
                    // The proxy is shared by the whole process, so it is restored even when an
                    // assertion fails.
                    WebRequest.DefaultWebProxy = proxy;
                }
            }
        }
    }
}
