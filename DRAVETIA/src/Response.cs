namespace DRAVETIA
{
	/// <summary>
	/// A backend reply: Code is the HTTP status (0 when no reply came), Error is set when it failed.
	/// </summary>
	public class Response<T>
	{
		public int Code { get; internal set; }
		public T Data { get; internal set; }
		public string Error { get; internal set; }
		public bool IsError { get { return Error != null; } }
	}
}
