/*
 * Shows one text file from the file store, edits it, and empties it. Parameter changes load the
 * text and record whether the file exists; Edit copies the text into a draft, and Save writes the
 * draft back only if it parses as the resource YAML format twice and has no duplicate names. After
 * each successful write the resource collection is reloaded so it reflects the file. Delete opens
 * a confirmation modal, and confirming it empties the file and notifies the parent through
 * OnDeleted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Shared.Rcl;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Persistence.Yaml;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.AccessPoints;
using RackPeek.Domain.Resources.Desktops;
using RackPeek.Domain.Resources.Firewalls;
using RackPeek.Domain.Resources.Laptops;
using RackPeek.Domain.Resources.Routers;
using RackPeek.Domain.Resources.Servers;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SystemResources;
using RackPeek.Domain.Resources.UpsUnits;
using Shared.Rcl.Modals;
using YamlDotNet.Core;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;


public class YamlFileComponent : ComponentBase
{
    [Inject] private IResourceCollection Resources { get; set; } = default!;
    [Inject] private ITextFileStore FileStore { get; set; } = default!;

    [Parameter] public string Title { get; set; } = "Edit YAML";
    /// <summary>
    /// Path is the key for every file store call and is shown in the delete confirmation.
    /// </summary>
    [Parameter, EditorRequired] public string Path { get; set; } = default!;
    [Parameter] public EventCallback<string> OnDeleted { get; set; }

    /// <summary>
    /// _currentText holds the last loaded or saved text for display, while _editText is the draft;
    /// the draft only replaces it after a successful Save.
    /// </summary>
    private string _currentText = "";
    private string _editText = "";

    private bool _isEditing;
    /// <summary>
    /// Set by Load; when false the body shows only the missing-file message, though the header
    /// buttons still render.
    /// </summary>
    private bool _exists;

    private bool _confirmDeleteOpen;

    /// <summary>
    /// Set by a failed Save, cleared by BeginEdit and Cancel, and shown only while editing.
    /// </summary>
    private string? _validationError;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "border border-zinc-800 rounded p-4 bg-zinc-900");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex justify-between items-center mb-3");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "text-zinc-100");
        builder.AddContent(6, Title);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n\n        ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "flex gap-3 text-xs");
        // Header buttons depend only on _isEditing: Edit and Delete when viewing, Save and Cancel
        // when editing.
        if (!_isEditing)
        {
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "class", "text-zinc-400 hover:text-zinc-200");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginEdit));
            builder.AddMarkupContent(13, "\n                    Edit\n                ");
            builder.CloseElement();
            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "class", "text-red-400 hover:text-red-300");
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmDelete));
            builder.AddMarkupContent(51, "\n                    Delete\n                ");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(14, "button");
            builder.AddAttribute(15, "class", "text-emerald-400 hover:text-emerald-300");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddMarkupContent(17, "\n                    Save\n                ");
            builder.CloseElement();
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "class", "text-zinc-500 hover:text-zinc-300");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddMarkupContent(21, "\n                    Cancel\n                ");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // A missing file takes precedence, so the message shows even if the editing flag is still
        // set.
        if (!_exists)
        {
            builder.AddMarkupContent(22, "<div class=\"text-red-400 text-sm\">\n            File does not exist.\n        </div>");
        }
        else if (_isEditing)
        {
            builder.OpenElement(23, "textarea");
            builder.AddAttribute(24, "class", "w-full input font-mono text-xs");
            builder.AddAttribute(25, "style", "min-height: 40rem");
            builder.AddAttribute(26, "value", BindConverter.FormatValue(_editText));
            // The binder updates _editText on the change event, which the browser raises when the
            // textarea loses focus, not on each keystroke.
            builder.AddAttribute(27, "onchange", EventCallback.Factory.CreateBinder(this, value => _editText = value, _editText));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            if (!string.IsNullOrEmpty(_validationError))
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "mt-2 text-red-400 text-xs");
                builder.AddContent(30, _validationError);
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenElement(31, "pre");
            builder.AddAttribute(32, "class", "text-zinc-300 text-xs whitespace-pre-wrap");
            builder.AddContent(33, _currentText);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(34, "\n\n");

        // The modal is always part of the tree; IsOpen controls whether it shows, and
        // IsOpenChanged writes closes back into _confirmDeleteOpen.
        builder.OpenComponent<ConfirmModal>(35);
        builder.AddComponentParameter(36, "IsOpen", _confirmDeleteOpen);
        builder.AddComponentParameter(37, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, v => _confirmDeleteOpen = v));
        builder.AddComponentParameter(38, "Title", "Delete File");
        builder.AddComponentParameter(39, "ConfirmText", "Delete");
        builder.AddComponentParameter(40, "ConfirmClass", "bg-red-600 hover:bg-red-500");
        builder.AddComponentParameter(41, "OnConfirm", EventCallback.Factory.Create(this, DeleteFile));
        builder.AddComponentParameter(42, "TestIdPrefix", "File");
        builder.AddAttribute(43, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(44, "\n    Are you sure you want to delete ");
            __builder2.OpenElement(45, "strong");
            __builder2.AddContent(46, Path);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(47, "?\n");
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Load runs on every parameter set, so a new Path reloads the text, but the edit state and
    /// draft are left as they were.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await Load();
    }

    private async Task Load()
    {
        _exists = await FileStore.ExistsAsync(Path);
        // When the file is missing, _currentText keeps whatever it held before.
        if (!_exists)
        {
            return;
        }

        _currentText = await FileStore.ReadAllTextAsync(Path);
    }

    private void BeginEdit()
    {
        // The draft starts from the displayed text, discarding any earlier unsaved draft.
        _editText = _currentText;
        _validationError = null;
        _isEditing = true;
    }

    private void Cancel()
    {
        _isEditing = false;
        _validationError = null;
    }

    private async Task Save()
    {
        // On failure the file and _currentText are untouched and the editor stays open with the
        // error shown.
        if (!ValidateYamlRoundTrip(_editText, out var error))
        {
            _validationError = error;
            return;
        }

        // The file is written before the reload so LoadAsync reads the new content; if the write
        // throws, the reload and state updates are skipped.
        await FileStore.WriteAllTextAsync(Path, _editText);
        await Resources.LoadAsync();

        // The view switches to the saved text only after both awaits succeed.
        _currentText = _editText;
        _isEditing = false;
    }

    private void ConfirmDelete() => _confirmDeleteOpen = true;

    private async Task DeleteFile()
    {
        // The modal closes first so it is hidden even if the write below throws.
        _confirmDeleteOpen = false;
        // The file is emptied, not removed, and _exists is not changed here.
        await FileStore.WriteAllTextAsync(Path, "");
        _currentText = "";
        await Resources.LoadAsync();

        // OnDeleted receives Path only when the parent supplied a handler.
        if (OnDeleted.HasDelegate)
        {
            await OnDeleted.InvokeAsync(Path);
        }
    }


    /// <summary>
    /// Returns true and a null error only when the text is non-blank, has a resources section,
    /// survives deserialize, serialize and deserialize again, and holds no two names equal when
    /// case is ignored; any other outcome returns false with a message.
    /// </summary>
    private bool ValidateYamlRoundTrip(string yaml, out string? error)
    {
        try
        {
            // 1️⃣ Null / empty check
            if (string.IsNullOrWhiteSpace(yaml))
            {
                error = "YAML is empty.";
                return false;
            }

            // The kind key selects the concrete resource type, so an entry with kind: Switch
            // becomes a Switch; property names are matched ignoring case.
            var deserializer = new DeserializerBuilder()
                .WithNamingConvention(CamelCaseNamingConvention.Instance)
                .WithCaseInsensitivePropertyMatching()
                .WithTypeConverter(new StorageSizeYamlConverter())
                .WithTypeDiscriminatingNodeDeserializer(options =>
                {
                    options.AddKeyValueTypeDiscriminator<Resource>(
                        "kind",
                        new Dictionary<string, Type>
                        {
                            ["Server"] = typeof(Server),
                            ["Switch"] = typeof(Switch),
                            ["Firewall"] = typeof(Firewall),
                            ["Router"] = typeof(Router),
                            ["Desktop"] = typeof(Desktop),
                            ["Laptop"] = typeof(Laptop),
                            ["AccessPoint"] = typeof(AccessPoint),
                            ["Ups"] = typeof(Ups),
                            ["System"] = typeof(SystemResource),
                            ["Service"] = typeof(Service),
                        }
                    );
                })
                .Build();

            // 2️⃣ First-pass deserialize
            var firstPass = deserializer.Deserialize<YamlRoot>(yaml);

            // A document without a resources key fails here.
            if (firstPass?.Resources is null)
            {
                error = "No resources section found.";
                return false;
            }

            // 3️⃣ Re-serialize
            var serializer = new SerializerBuilder()
                .WithNamingConvention(CamelCaseNamingConvention.Instance)
                .Build();

            // An ordered dictionary keeps resources as the single top-level key, written under
            // exactly that name.
            var orderedContainer = new System.Collections.Specialized.OrderedDictionary
            {
                ["resources"] = firstPass.Resources
            };
            var normalizedYaml = serializer.Serialize(orderedContainer);

            // 4️⃣ Second-pass deserialize
            var secondPass = deserializer.Deserialize<YamlRoot>(normalizedYaml);

            if (secondPass?.Resources is null)
            {
                error = "Round-trip serialization failed.";
                return false;
            }

            // Names compare ignoring case, so "NAS" and "nas" both fall in one group and the
            // message reports the first one seen, "NAS".
            var duplicateName = secondPass.Resources
                .GroupBy(r => r.Name, StringComparer.OrdinalIgnoreCase)
                .FirstOrDefault(g => g.Count() > 1);

            if (duplicateName is not null)
            {
                error = $"Duplicate resource name: '{duplicateName.Key}'";
                return false;
            }

            error = null;
            return true;
        }
        catch (Exception ex)
        {
            // Any exception, such as a YAML syntax error, becomes a message instead of escaping to
            // the Save handler.
            error = $"YAML validation failed: {ex.Message}";
            return false;
        }
    }
}
