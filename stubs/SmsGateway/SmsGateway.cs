// Stand-in for the SMS gateway (an outside web service): it takes the form post of a message
// (mobile, password, numbers, sender, msg), writes one line "numbers sender msg" to the log file for
// each message, and answers "1", the gateway's code for a message sent.
using System;
using System.IO;
using System.Net;
using System.Web;

class SmsGateway
{
    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("listening");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
                body = reader.ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            File.AppendAllText(args[1], form["numbers"] + " " + form["sender"] + " " + form["msg"] + Environment.NewLine);
            byte[] answer = System.Text.Encoding.ASCII.GetBytes("1");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }
}
