// Deklarasi interface pada script base game
public delegate void Handler_HitSomething();

/// <summary>
/// A scheduled notification is cancelled by the same integer id it was created with.
/// </summary>
public interface ILocalNotification
{
    void CreateNotification(int id, string title, string text, float delaySeconds);
    void CancelScheduledNotification(int id);
    void CancelAllScheduledNotification();
}

public interface IPackageChecker
{
    bool IsPackageInstalled(string applicationScheme);
}
