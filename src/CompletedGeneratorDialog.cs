// Shown when the generated level is completed.
public class CompletedGeneratorDialog : DialogSingleton<CompletedGeneratorDialog>
{
}
