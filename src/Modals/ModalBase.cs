using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Modals;

/// <summary>
/// What every modal shares: the open flag (for @bind-IsOpen), test ids, the error line and
/// closing. ModalShell draws the frame and buttons from it, so a modal adds only its fields and
/// what Submit does.
/// </summary>
public abstract class ModalBase : ComponentBase
{
    protected const string LabelClass = "block text-zinc-400";
    protected const string InputClass = "mt-1 w-full px-3 py-2 rounded-md bg-zinc-800 text-zinc-100 border border-zinc-600";

    private bool _wasOpen;

    /// <summary>
    /// The default test id prefix is the class name without "Modal" in kebab case, for example
    /// "port" or "string-value".
    /// </summary>
    protected ModalBase() =>
        TestIdPrefix = Regex.Replace(GetType().Name.Replace("Modal", ""), "(?<!^)(?=[A-Z])", "-").ToLowerInvariant();

    [Parameter] public bool IsOpen { get; set; }

    [Parameter] public EventCallback<bool> IsOpenChanged { get; set; }

    [Parameter] public string TestIdPrefix { get; set; }

    /// <summary>
    /// The message of the last action that threw; cleared each time the modal opens.
    /// </summary>
    public string? Error { get; private set; }

    /// <summary>
    /// Whether ModalShell shows the Delete button.
    /// </summary>
    public virtual bool CanDelete => false;

    public string TestId(string suffix) => $"{TestIdPrefix}-{suffix}";

    public abstract Task SubmitAsync();

    public virtual Task DeleteAsync() => Task.CompletedTask;

    public Task CloseAsync()
    {
        IsOpen = false;
        return IsOpenChanged.InvokeAsync(false);
    }

    /// <summary>
    /// Runs on each closed-to-open change, to fill the form. Later parameter sets while open leave
    /// the form alone, so typing is not lost when the parent re-renders.
    /// </summary>
    protected virtual Task OnOpenedAsync() => Task.CompletedTask;

    protected override Task OnParametersSetAsync()
    {
        var opened = IsOpen && !_wasOpen;
        _wasOpen = IsOpen;
        if (!opened)
            return Task.CompletedTask;

        Error = null;
        return OnOpenedAsync();
    }

    /// <summary>
    /// Runs a caller's handler, then closes. If the handler throws, its message is shown and the
    /// modal stays open.
    /// </summary>
    protected async Task RunAndCloseAsync(Func<Task> handler)
    {
        try
        {
            await handler();
        }
        catch (Exception e)
        {
            Error = e.Message;
            return;
        }

        await CloseAsync();
    }
}

/// <summary>
/// A modal that adds or edits one part (CPU, RAM, drive, NIC, GPU, port). The form edits a copy
/// of Value; Submit hands OnSubmit a new object built from the form, and Delete hands Value to
/// OnDelete.
/// </summary>
public abstract class ModalBase<TValue> : ModalBase where TValue : class
{
    /// <summary>
    /// The part being edited, or null to add a new one.
    /// </summary>
    [Parameter] public TValue? Value { get; set; }

    [Parameter] public EventCallback<TValue> OnSubmit { get; set; }

    [Parameter] public EventCallback<TValue> OnDelete { get; set; }

    /// <summary>
    /// The object the form is bound to, copied from Value on opening.
    /// </summary>
    protected TValue Draft { get; private set; } = null!;

    public override bool CanDelete => OnDelete.HasDelegate && Value is not null;

    /// <summary>
    /// A new object with the values of the given one, or an empty one for null.
    /// </summary>
    protected abstract TValue Copy(TValue? value);

    /// <summary>
    /// "Add CPU" when Value is null, "Edit CPU" otherwise.
    /// </summary>
    protected string Heading(string noun) => $"{(Value is null ? "Add" : "Edit")} {noun}";

    protected override Task OnOpenedAsync()
    {
        Draft = Copy(Value);
        return Task.CompletedTask;
    }

    public override Task SubmitAsync() => RunAndCloseAsync(() => OnSubmit.InvokeAsync(Copy(Draft)));

    public override Task DeleteAsync() => RunAndCloseAsync(() => OnDelete.InvokeAsync(Value!));
}
