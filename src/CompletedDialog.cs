/// <summary>
/// Shown when a level is completed.
/// </summary>
public class CompletedDialog : DialogSingleton<CompletedDialog>
{
}
