namespace TwitterAPIKit {
	/// <summary>
	/// The names are sent as media/upload's "command" parameter and parsed back from it, so they
	/// must stay spelt as the API spells them. UNCHUNKED is never sent: it marks a simple upload
	/// that has no command.
	/// </summary>
	public enum TwitterUploadCommand {
		INIT,
		APPEND,
		FINALIZE,
		UNCHUNKED
	}
}
