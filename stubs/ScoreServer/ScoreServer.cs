// A stand-in for the game's world score server: it listens on the localhost prefix given first on its
// command line and answers every GET with the text of the scores file named second, read at each request.
using System.IO;
using System.Net;
using System.Text;

public static class ScoreServer {
	public static void Main (string[] args) {
		var listener = new HttpListener();
		listener.Prefixes.Add(args[0]);
		listener.Start();
		while(true) {
			var context = listener.GetContext();
			var scores = Encoding.UTF8.GetBytes(File.ReadAllText(args[1]));
			context.Response.OutputStream.Write(scores, 0, scores.Length);
			context.Response.Close();
		}
	}
}
