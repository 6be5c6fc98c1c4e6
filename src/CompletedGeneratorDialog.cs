/// <summary>
/// Shown when the generated level is completed.
/// </summary>
public class CompletedGeneratorDialog : DialogSingleton<CompletedGeneratorDialog>
{
}
