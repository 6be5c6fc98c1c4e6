// Shown when a level is completed.
public class CompletedDialog : DialogSingleton<CompletedDialog>
{
}
