/*
 * Checks Messenger event routing using a Listener component. It covers handlers registered by
 * attribute through RegisterAll and plain delegates through Register and Unregister. It also
 * checks that inactive and destroyed targets are skipped, and that a wrong argument count is
 * logged. MessageInvoker is checked as a touch area: it forwards moves only while pressed and
 * sends a named event with or without a value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MessengerTests
{
    [Fact]
    public void HandlersGetTheirEventsWhileActiveUntilUnregistered()
    {
        World.New();
        var listener = Scenes.Add<Listener>("Listener");
        Messenger.RegisterAll(listener);
        Messenger.Register("Plain", listener.Count);
        Messenger.Invoke("Touched");
        Messenger.Invoke("Plain");
        // One count comes from the attribute handler and one from the delegate, giving 2.
        Assert.Equal(2, listener.count);

        listener.gameObject.SetActive(false);
        Messenger.Invoke("Touched");
        Messenger.Invoke("WhileDisabled");
        // While inactive, Touched is skipped. WhileDisabled is flagged to run anyway, so the count
        // reaches 3.
        Assert.Equal(3, listener.count);

        listener.gameObject.SetActive(true);
        Messenger.Unregister("Plain", listener.Count);
        Messenger.Invoke("Plain");
        Assert.Equal(3, listener.count);
    }

    [Fact]
    public void DestroyedHandlersAreDroppedAndAWrongArgumentCountIsLogged()
    {
        World.New();
        var gone = Scenes.Add<Listener>("Gone");
        var kept = Scenes.Add<Listener>("Kept");
        Messenger.RegisterAll(gone);
        Messenger.RegisterAll(kept);
        // The destroyed listener gets nothing, and the kept one gets the event once.
        Object.Destroy(gone.gameObject);
        Messenger.Invoke("Touched");
        Assert.Equal(0, gone.count);
        Assert.Equal(1, kept.count);

        // Valued is sent with no argument although its handler takes an int. A type mismatch must
        // be printed and value must stay null.
        Assert.Contains("Type mismatch", World.Output(() => Messenger.Invoke("Valued")));
        Assert.Null(kept.value);
    }

    [Fact]
    public void TouchAreasTurnPointerEventsIntoTheirEventsAndSendTheirMessage()
    {
        World.New();
        var listener = Scenes.Add<Listener>("Listener");
        Messenger.RegisterAll(listener);
        var touch = Scenes.Add<MessageInvoker>("Touch");
        touch.onMove.AddListener(listener.Count);
        // Only the move between pointer down and pointer up reaches onMove, so the count is 1.
        touch.OnMove(new AxisEventData());
        touch.OnPointerDown(new PointerEventData());
        touch.OnMove(new AxisEventData());
        touch.OnPointerUp(new PointerEventData());
        touch.OnMove(new AxisEventData());
        Assert.Equal(1, listener.count);

        touch.eventName = "Valued";
        // Invoke(4) sends Valued with that value. Invoke() with no argument sends Touched and adds
        // one count.
        touch.Invoke(4);
        Assert.Equal(4, listener.value);
        touch.eventName = "Touched";
        touch.Invoke();
        Assert.Equal(2, listener.count);
    }
}
