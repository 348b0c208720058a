/// <summary>
/// Contract for notifications driven through Update that report completion through IsFinished.
/// </summary>
public interface INotification
{
    void NotificFollowUp();
    void Update();
    bool IsFinished { get; }
}
