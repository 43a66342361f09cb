/*
 * Collects NGUI EventDelegates in a public list and runs them all, in list order, when StartEvent
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddEventDelegate : MonoBehaviour
{
	public List<EventDelegate> _event = new List<EventDelegate>();

	public void AddEvent( EventDelegate eventdelegate )
	{
		// Null delegates and ones already in the list are skipped.
		if( eventdelegate != null )
		{
			if( !_event.Contains( eventdelegate ) )
			{
				_event.Add( eventdelegate );
			}
		}
	}

	public void AddEvent( EventDelegate.Callback callback )
	{
		EventDelegate ev = new EventDelegate( callback );
		if( ev != null )
		{
			if( !_event.Contains( ev ) )
			{
				_event.Add( ev );
			}
		}
	}

	public void StartEvent()
	{
		EventDelegate.Execute( _event );
	}
}
