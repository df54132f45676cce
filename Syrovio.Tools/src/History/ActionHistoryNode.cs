namespace Syrovio.Tools.History
{
	/// <summary>
	/// One state of the action history: the action that led here and the one that leads on.
	/// </summary>
	internal class ActionHistoryNode
	{
		public IAction PreviousAction { get; set; }
		public IAction NextAction { get; set; }
		public ActionHistoryNode PreviousNode { get; set; }
		public ActionHistoryNode NextNode { get; set; }
	}
}
