/*
 * Contracts for an undo/redo history: actions that can be done, undone and merged, a history that
 * moves back and forward over them, and composite actions and disposable transactions that gather
 * actions.
 */
using System;
using System.Collections.Generic;

namespace Syrovio.Tools.History
{
	public interface IAction
	{
		bool AllowMergeWithPrevious { get; set; }

		void Do();
		void Undo();
		
		bool CanDo();
		bool CanUndo();
		
		bool TryMerge(IAction followingAction);
	}

	internal interface IActionHistory : IEnumerable<IAction>
	{
		event EventHandler CollectionChanged;

		bool CanMoveBack { get; }
		bool CanMoveForward { get; }

		int Length { get; }
		ActionHistoryNode CurrentState { get; }

		bool AppendAction(IAction newAction);

		void Clear();
		
		void MoveBack();
		void MoveForward();

		IEnumerable<IAction> EnumUndoableActions();
	}

	/// <summary>
	/// A composite action that is also an editable list of its member actions.
	/// </summary>
	public interface IMultiAction : IAction, IList<IAction>
	{
		bool IsDelayed { get; set; }
	}
	
	public interface ITransaction : IDisposable
	{	
		IMultiAction AccumulatedActions { get; }
		
		bool IsDelayed { get; set; }
	}
}
