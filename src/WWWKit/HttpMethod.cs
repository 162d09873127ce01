namespace WWWKit
{
	/// <summary>
	/// The verbs WWWClient can send: GET puts the parameters in the query string, POST in a form.
	/// </summary>
	public enum HttpMethod
	{
		GET,
		POST
	}
}
