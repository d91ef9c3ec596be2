/*
 * Downloads a news page over HTTP, extracts the text of each element whose class attribute equals
 * anchors_link, and publishes it as a one-per-line ticker list through change events.
 * StartSyncRequest blocks and always parses the fresh page. StartAsyncRequest returns at once, and
 * its callback FinishWebRequest runs on a thread-pool thread and parses only a first or changed
 * page. Both leave the HTML in _fullPage, which with _typeNews is all Parser reads. Parser sets
 * counts to the match count, reports progress per match and assigns tickers when the text differs,
 * or null when nothing matches. Reader and ReaderEventArgs carry an end-of-read flag that
 * reader_EndRead turns into a Parser call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace FlyOnTheWall
{
    class FlyOnTheWall : INotifyPropertyChanged
    {

        /// <summary>
        /// Replaced by each StartAsyncRequest call; the callback takes its request from the async
        /// state, so an earlier response still completes against its own request.
        /// </summary>
        private HttpWebRequest httpWebRequest;
        /// <summary>
        /// Last response body and Parser's only page source; the async callback treats an empty
        /// value as no page downloaded yet.
        /// </summary>
        public string _fullPage = "";
        private int _progress = 0;
        public int _counts = 1;
        /// <summary>
        /// Backing delegate for FinishRead; add and remove combine into it directly, so a handler
        /// added twice is stored twice and each remove takes out one copy.
        /// </summary>
        private EventHandler _endRead;
        
        public event EventHandler FinishRead
        {
            add { _endRead = (EventHandler) Delegate.Combine( _endRead, value); }
            remove { _endRead = (EventHandler) Delegate.Remove(_endRead, value); }
        }

        private string _tickers;
        public string _xpath;
        public string _currentTab;
        /// <summary>
        /// Chooses the branch in Parser; it must match one of its case labels exactly.
        /// </summary>
        public string _typeNews = "All News";

        public event PropertyChangedEventHandler TickersPropertyChanged;
        public event PropertyChangedEventHandler ProgressPropertyChanged;
        public event PropertyChangedEventHandler CountsPropertyChanged;
        public Dictionary<string, string> typesNews = new Dictionary<string, string>();
        /// <summary>
        /// Static fields are computed once per process, so a long session keeps the start time and
        /// date in every URL. The milliseconds since 1970 need a long.
        /// </summary>
        private static long _unixTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        /// <summary>
        /// Uses the local clock while _unixTime uses UTC, and month and day get no leading zero, so
        /// single-digit values appear as one digit.
        /// </summary>
        private static string _dateNow = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day; 
        /// <summary>
        /// Static fields are initialized before any instance exists, so these instance initializers
        /// can read them, and every instance gets the same start-time query.
        /// </summary>
        public string _urlAllNews = @"http://www.theflyonthewall.com/beta/paraDesarrollar/getAllNews.php?_=" + _unixTime + "&ptIE=8088&firstSchDate=" + _dateNow +"+16:00";
        /// <summary>
        /// Same query as _urlAllNews plus extra parameters, ending at an empty typeString= so
        /// callers must append the type value before requesting it.
        /// </summary>
        public string _url = @"http://www.theflyonthewall.com/beta/paraDesarrollar/getAllNews.php?_=" + _unixTime + "&ptIE=8088&firstSchDate=" + _dateNow + "+16:00&cant=100&typeString=";
        
                
        public List<string> tickersName = new List<string>();
           
        /// <summary>
        /// Stores the value only while ProgressPropertyChanged has a handler; with none the
        /// assignment is dropped. The handler receives the new number as text in PropertyName, so 3
        /// arrives as the string 3.
        /// </summary>
        public int progress
        {
            get { return _progress; }
            set
            {
                if (ProgressPropertyChanged != null)
                {
                    _progress = value;
                    ProgressPropertyChanged(this, new PropertyChangedEventArgs(progress.ToString()));
                }
            }
        }
        /// <summary>
        /// Same pattern as progress: with no CountsPropertyChanged handler the old value, initially
        /// 1, stays, and the handler reads the total from PropertyName.
        /// </summary>
        public int counts
        {
            get { return _counts; }
            set
            {
                if (CountsPropertyChanged != null)
                {
                    _counts = value;
                    CountsPropertyChanged(this, new PropertyChangedEventArgs(counts.ToString()));
                }
            }
        }
       
        /// <summary>
        /// The whole ticker text travels in PropertyName; Parser may assign null, which with a
        /// handler attached is stored and sent as the event's name.
        /// </summary>
        public string tickers
        {
            get { return _tickers; }
            set
            {
                if (TickersPropertyChanged != null)
                {
                    _tickers = value;
                    TickersPropertyChanged(this, new PropertyChangedEventArgs(tickers));
                }
            }
        }
       
        /// <summary>
        /// Returns at once and leaves the response to FinishWebRequest. Only exceptions thrown
        /// while starting the request reach these catch blocks; failures of the request itself
        /// surface in the callback.
        /// </summary>
        public void StartAsyncRequest(string URI)
        {
            // Получаем объект WebRequest
            httpWebRequest = WebRequest.Create(URI) as HttpWebRequest;
            httpWebRequest.Method = "GET";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 5.1) AppleWebKit/537.17 (KHTML, like Gecko) Chrome/24.0.1312.57 Safari/537.17";

            // Начинаем операцию получения
            try
            {
                // Passing the request as state lets the callback end the exact request it belongs
                // to even after httpWebRequest is replaced; the callback runs on a thread-pool
                // thread.
                httpWebRequest.BeginGetResponse(new AsyncCallback(FinishWebRequest), httpWebRequest);
            }
             catch (WebException error)
                {
                     MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Net.ProtocolViolationException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (UriFormatException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (NotSupportedException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (IOException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Security.SecurityException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException error)
                {
                    MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            
           
        }

        /// <summary>
        /// Blocks the calling thread until the body is read, then always replaces _fullPage and
        /// parses it, unlike the async path. If any listed exception is caught before the read
        /// finishes, _fullPage keeps its old text.
        /// </summary>
        public void StartSyncRequest(string URI)
        {
            try
            {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URI);
            request.Method = "GET";
            request.UserAgent = "Mozilla/5.0 (Windows NT 5.1) AppleWebKit/537.17 (KHTML, like Gecko) Chrome/24.0.1312.57 Safari/537.17";
            using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
            using (Stream responseStream = resp.GetResponseStream())
            using (StreamReader reader = new StreamReader(responseStream))
            {
            _fullPage = reader.ReadToEnd();
            // ReadToEnd leaves the reader at the end, so after a complete read this check passes
            // and Parser runs.
            if (reader.EndOfStream)
                {
                    Parser();
                }
            }
            }
            catch (WebException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Net.ProtocolViolationException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (UriFormatException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (NotSupportedException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (IOException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Security.SecurityException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidOperationException error)
            {
                MessageBox.Show(error.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
           
        }
     
        /// <summary>
        /// Has the EventHandler signature to fit Reader.EndRead; it parses _fullPage only for
        /// ReaderEventArgs whose Flag is true and ignores other arguments.
        /// </summary>
        private void reader_EndRead(object sender, EventArgs e)
        {
            if (e is ReaderEventArgs)
            {
                ReaderEventArgs readerEventArgs = e as ReaderEventArgs;
                if (readerEventArgs.Flag)
                {
                    Parser();
                }
            }
        }

        /// <summary>
        /// Completion callback for StartAsyncRequest. An empty _fullPage is filled and parsed;
        /// otherwise the body is parsed only if it differs from the stored page. Any exception,
        /// including a failed request from EndGetResponse, is shown as two message boxes, message
        /// then stack trace.
        /// </summary>
        public void FinishWebRequest(IAsyncResult result)
        {

            try
            {
                HttpWebRequest request = (HttpWebRequest)result.AsyncState;
                using (WebResponse resp = request.EndGetResponse(result))
                {
                    System.Console.WriteLine("ответ получен");
                    using (var reader = new StreamReader(resp.GetResponseStream()))
                    {
                        if (string.IsNullOrEmpty(this._fullPage))
                            {
                                this._fullPage = reader.ReadToEnd();

                            }
                        // When _fullPage was already set nothing has been read yet, so control
                        // goes to the else branch unless the body is empty, which reparses the old
                        // page.
                        if (reader.EndOfStream)
                        {
                            Parser();
                        }
                        else
                        {
                            string _temp = reader.ReadToEnd();
                            // Example: a repeat poll returning identical HTML skips Parser and
                            // raises no events; a changed body replaces _fullPage and is parsed.
                            if (_temp != this._fullPage)
                            {
                                this._fullPage = _temp;
                                if (reader.EndOfStream)
                                {
                                    Parser();
                                }
                            }
                        }

                   }
              }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
            }
        }

        


        /// <summary>
        /// Every named case runs the same extraction. The first six reset the backing _progress
        /// without an event, while the later ones assign progress and so raise a 0 event when a
        /// handler is attached.
        /// </summary>
        public void Parser()
        {
            string xpath = @"//*[@class='anchors_link']";
           
            var document = new HtmlAgilityPack.HtmlDocument();
            document.LoadHtml(_fullPage);
            // HtmlAgilityPack returns null, not an empty collection, when nothing matches, which
            // the else branch turns into tickers = null. The @class test compares the whole
            // attribute, so an element with a second class is skipped.
            HtmlNodeCollection nodes = document.DocumentNode.SelectNodes(xpath);
            int _length = 0;
            if (nodes != null)
            {
                string result = "";
                int _point = 1;

                switch (_typeNews)
                {
                     case "All News":
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        // Set before the loop so a listener knows the total before the first
                        // progress event.
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            // The query starts with //, so from any node it searches the whole
                            // document and returns the same list; indexing by _point takes the
                            // match at the loop position. Example: text (ABC) becomes ABC after
                            // the replacements and trims.
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            // Trimming the accumulated text and appending a line break gives one
                            // entry per line; an entry with empty text adds no blank line, because
                            // the trim removes the previous break first.
                            result = EditStringResult(result);
                            // Post-increment reports the index before advancing, so 5 matches
                            // report 0 through 4 while counts is 5.
                            progress = _point++;
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Hot Stocks":
                       
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Recommendations":
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Rec-Upgrade":
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                                result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                                result = EditStringResult(result);
                                progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Rec-Downgrade":
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Rec-Initiate":
                        _point = 0;
                        _progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Rumors":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Syndicate":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                            {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Conference/Events":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "General news":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Earnings":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                            result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                            result = EditStringResult(result);
                            progress = _point++;

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Technical Analysis":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                                result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                                result = EditStringResult(result);
                                progress = _point++;

                            
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Periodicals":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                                result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                                result = EditStringResult(result);
                                progress = _point++;
                            

                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    case "Options":
                        _point = 0;
                        progress = 0;
                        _length = nodes.Count;
                        counts = nodes.Count;
                        foreach (var node in nodes)
                        {
                                result += node.SelectNodes(@"//*[@class='anchors_link']")[_point].InnerText.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim();
                                result = EditStringResult(result);
                                progress = _point++;
                        }
                        if (tickers != result)
                            tickers = result;
                        break;
                    
                    // An unknown _typeNews parses nothing and leaves tickers, counts and progress
                    // unchanged.
                    default:
                        break;
                }
                
            }
            else
            {
                
                // Reached for an empty page or one with no anchors_link element; with a handler
                // attached the list becomes null.
                tickers = null;
                
            }
            
        }
        /// <summary>
        /// Replaces brackets and plus signs with spaces, trims only the ends, then appends CRLF.
        /// Parser passes the whole accumulated text, so inner breaks survive: ABC\r\nXYZ comes back
        /// as ABC\r\nXYZ\r\n.
        /// </summary>
        public string EditStringResult(string result)
        {
            return result.Replace('(', ' ').Trim().Replace(')', ' ').Trim().Replace('+', ' ').Trim() + "\r\n";
            
            
        }

        /// <summary>
        /// Fulfils INotifyPropertyChanged; changes are announced through the three named events
        /// above instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }


    class Reader
    {

        public event EventHandler EndRead;
        public void OnEndRead(ReaderEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot make the call hit null.
            EventHandler handler = EndRead;
            if (handler != null)
                handler(this, e);
        }

    }


    /// <summary>
    /// Carries one flag fixed at construction by the private setter; reader_EndRead parses only
    /// when it is true.
    /// </summary>
    class ReaderEventArgs : EventArgs
    {
        public bool Flag { get; private set; }
        public ReaderEventArgs(bool flag)
        {
            Flag = flag;
        }
    }
    
}
