namespace Assets.Scripts.Views {

	/// <summary>
	/// RenderSolraTro is 0, so an unset command defaults to it.
	/// </summary>
	public enum CmdType {
		RenderSolraTro,
		Save,
		Reload,
	}
}
