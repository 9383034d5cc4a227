// Small working replacement of UnityHTTP (HTTP.Request / HTTP.Response), written from its callers: the answer of a request.
using System.Collections;
using System.Text;

namespace HTTP
{
    public class Response
    {
        public int status;
        public byte[] bytes;

        public Response(int status, byte[] bytes)
        {
            this.status = status;
            this.bytes = bytes;
        }

        /// <summary>The body as UTF-8 text.</summary>
        public string Text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>The body parsed as a JSON object (null if it is not one).</summary>
        public Hashtable Object { get { return JsonTree.Parse(Text, true) as Hashtable; } }

        /// <summary>The body parsed as a JSON array (null if it is not one).</summary>
        public ArrayList Array { get { return JsonTree.Parse(Text, true) as ArrayList; } }
    }
}
