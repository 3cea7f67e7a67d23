// Stand-in for the HTTP request library the user-data sync calls (outside code that no registry
// serves): sends the data as a JSON body with HttpClient off the frame loop, then hands the request,
// with its response (or none when the server could not be reached), to the callback.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace HTTP
{
	public class Response
	{
		public int status;
		public string Text;
	}

	public class Request
	{
		static readonly HttpClient client = new HttpClient();
		readonly HttpRequestMessage message;
		public Response response;

		public Request(string method, string url, Hashtable data)
		{
			message = new HttpRequestMessage(new HttpMethod(method), url);
			message.Content = new StringContent(JSON.JsonEncode(data), Encoding.UTF8, "application/json");
		}

		public void AddHeader(string name, string value) { message.Headers.TryAddWithoutValidation(name, value); }

		public void Send(Action<Request> callback)
		{
			Task.Run(() =>
			{
				try
				{
					HttpResponseMessage answer = client.Send(message);
					response = new Response { status = (int)answer.StatusCode, Text = answer.Content.ReadAsStringAsync().Result };
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log("HTTP.Request-error:" + e.Message);
				}
				callback(this);
			});
		}
	}
}
