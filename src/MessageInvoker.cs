/*
 * Turns pointer events on a UI object into inspector-wired UnityEvents and lets those events post
 * a named Messenger message, with no payload or with an int, string or float. The touching flag is
 * set on pointer down or enter and cleared on up or exit. Move events are forwarded only while the
 * flag is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MessageInvoker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IMoveHandler, IPointerEnterHandler, IPointerExitHandler
{
    public string eventName;

    public UnityEvent onDown;
    public UnityEvent onMove;
    public UnityEvent onUp;
    public UnityEvent onEnter;
    public UnityEvent onExit;

    private bool touching;

	private void Start ()
	{

	}
	
	public void Invoke()
	{
		Messenger.Invoke(eventName);
	}
	
	public void Invoke(int value)
	{
		Messenger.Invoke(eventName, value);
	}
	
	public void Invoke(string value)
	{
		Messenger.Invoke(eventName, value);
	}
	
	public void Invoke(float value)
	{
		Messenger.Invoke(eventName, value);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	    touching = true;
	    onDown.Invoke();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	    touching = false;
        onUp.Invoke();
	}

	public void OnMove(AxisEventData eventData)
	{
	    if (!touching)
	    {
	        return;
	    }

	    onMove.Invoke();
	}
	
	public void OnPointerEnter(PointerEventData eventData)
	{
	    touching = true;
	    onEnter.Invoke();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	    touching = false;
        onExit.Invoke();
	}
}
