// Stand-in for the SMS gateway (an outside web service): it takes the form post of a message
// (mobile, password, numbers, sender, msg, applicationType) and answers with the gateway's code: "1"
// (sent, and one line "numbers sender msg" written to the log file) when every field is there,
// else the code of the first one missing: 4 user name, 5 password, 15 number, 16 sender, 17 message,
// 19 applicationType.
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
            string code = "1";
            foreach (var field in new[] { ("applicationType", "19"), ("msg", "17"), ("sender", "16"), ("numbers", "15"), ("password", "5"), ("mobile", "4") })
                if (string.IsNullOrEmpty(form[field.Item1]))
                    code = field.Item2;
            if (code == "1")
                File.AppendAllText(args[1], form["numbers"] + " " + form["sender"] + " " + form["msg"] + Environment.NewLine);
            byte[] answer = System.Text.Encoding.ASCII.GetBytes(code);
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }
}
