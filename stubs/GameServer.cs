// Plain stand-in for the game's PHP server, on a loopback URL: it answers a game-over post (name,
// kills, win) with "Success N", N being 10 a kill (this stand-in's own rule), and keeps each post.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;

public class GameServer
{
	public List<NameValueCollection> posts = new List<NameValueCollection>();
	public GameServer(string url)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		Thread thread = new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				NameValueCollection post = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
				posts.Add(post);
				using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
					writer.Write("Success " + 10 * int.Parse(post["kills"]));
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}
}
