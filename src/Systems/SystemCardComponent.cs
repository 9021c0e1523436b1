/*
 * Renders one system resource as a Blazor card with a view mode and an edit mode, and wires its
 * buttons to domain use cases. _isEditing picks between read-only text and bound inputs. BeginEdit
 * fills the _edit model from System, and Save passes _edit to the parent through OnSave instead of
 * storing it here. Runs-on and drive changes skip that flow: they are written at once through the
 * injected use cases, and System is then reloaded by name. Delete, clone and rename open modals
 * tracked by private flags; clone and rename then navigate to the new system's page, and delete
 * reports the name through OnDeleted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.Resources.SubResources.Validation;
using RackPeek.Domain.Resources.SystemResources;
using RackPeek.Domain.Resources.SystemResources.UseCases;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Drives;
using Shared.Rcl.Components;
using Shared.Rcl.Modals;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Shared.Rcl.Systems
{
    /// <summary>
    /// The markup is built by hand in BuildRenderTree from the private fields declared further
    /// down. Changing a field shows only after the next render. Handlers registered through
    /// EventCallback.Factory with this component as receiver trigger that render when they finish.
    /// </summary>
    public class SystemCardComponent: ComponentBase
    {
        /// <summary>
        /// Shared Tailwind classes for every edit input and the type select. The embedded newlines
        /// and indentation only separate class names inside the class attribute, so reflowing the
        /// string does not change the styling.
        /// </summary>
        private const string InputClass = "w-full px-3 py-2 rounded-md\n                           bg-zinc-800 text-zinc-100\n                           border border-zinc-600\n                           placeholder-zinc-500\n                           focus:outline-none focus:ring-2 focus:ring-blue-500 focus:border-blue-500\n                           hover:border-zinc-400\n                           transition-colors duration-150\n                           cursor-text";

        /// <summary>
        /// Every sequence number is a fixed constant for its call site, and the renderer diffs on
        /// it, so numbers must not be computed or reused across different positions. Calls inside a
        /// loop repeat the same numbers on every iteration, as usual. The empty type option uses
        /// 221, a value not used anywhere else in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Only spaces are replaced. For example, "web server 1" becomes
            // "system-item-web-server-1", while other characters in the name pass through
            // unchanged.
            var itemTestId = "system-item-" + System.Name.Replace(" ", "-");

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "border border-zinc-800 rounded p-4 bg-zinc-900");
            builder.AddAttribute(2, "data-testid", itemTestId);

            // Header: name link and actions
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "flex justify-between items-center mb-3");
            builder.OpenComponent<NavLink>(5);
            // EscapeDataString keeps names with spaces or slashes as a single path segment. For
            // example, "db/01" becomes "resources/systems/db%2F01".
            builder.AddComponentParameter(6, "href", "resources/systems/" + Uri.EscapeDataString(System.Name));
            builder.AddComponentParameter(7, "class", "block");
            builder.AddComponentParameter(8, "data-testid", itemTestId + "-link");
            // NavLink renders its content through ChildContent, so the name is passed as a
            // RenderFragment using the nested builder "link", not the outer builder.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(link =>
            {
                link.OpenElement(10, "div");
                link.AddAttribute(11, "class", "text-zinc-100 hover:text-emerald-300");
                link.AddContent(12, System.Name);
                link.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n\n        ");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "flex gap-3 text-xs");
            // In view mode the header shows Edit, Rename, Clone and Delete. In edit mode it shows
            // only Save and Cancel, so rename, clone and delete cannot start while an edit is
            // pending.
            if (!_isEditing)
            {
                builder.OpenElement(16, "button");
                builder.AddAttribute(17, "data-testid", "edit-system-button");
                builder.AddAttribute(18, "class", "text-zinc-400 hover:text-zinc-200");
                // Passing this as the receiver makes the component re-render after BeginEdit flips
                // _isEditing, which swaps the whole card to inputs.
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginEdit));
                builder.AddMarkupContent(20, "\n                    Edit\n                ");
                builder.CloseElement();

                builder.OpenElement(21, "button");
                builder.AddAttribute(22, "data-testid", "rename-system-button");
                builder.AddAttribute(23, "class", "text-xs text-blue-400 hover:text-blue-300 transition");
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenRename));
                builder.AddMarkupContent(25, "\n                    Rename\n                ");
                builder.CloseElement();

                builder.OpenElement(26, "button");
                builder.AddAttribute(27, "data-testid", "clone-system-button");
                builder.AddAttribute(28, "class", "text-xs text-emerald-400 hover:text-emerald-300 transition");
                builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenClone));
                builder.AddMarkupContent(30, "\n                    Clone\n                ");
                builder.CloseElement();

                builder.OpenElement(31, "button");
                builder.AddAttribute(32, "data-testid", "delete-system-button");
                builder.AddAttribute(33, "class", "text-xs text-red-400 hover:text-red-300 transition");
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmDelete));
                builder.AddMarkupContent(35, "\n                    Delete\n                ");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(36, "button");
                builder.AddAttribute(37, "data-testid", "save-system-button");
                builder.AddAttribute(38, "class", "text-emerald-400 hover:text-emerald-300");
                builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                builder.AddMarkupContent(40, "\n                    Save\n                ");
                builder.CloseElement();

                builder.OpenElement(41, "button");
                builder.AddAttribute(42, "data-testid", "cancel-system-button");
                builder.AddAttribute(43, "class", "text-zinc-500 hover:text-zinc-300");
                builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                builder.AddMarkupContent(45, "\n                    Cancel\n                ");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(46, "\n\n    ");

            // Details grid
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "grid grid-cols-1 md:grid-cols-2 gap-3 text-sm");

            // Type
            builder.OpenElement(49, "div");
            builder.AddMarkupContent(50, "<div class=\"text-zinc-400 mb-1\">Type</div>");
            if (_isEditing)
            {
                builder.OpenElement(51, "select");
                builder.AddAttribute(52, "class", InputClass);
                builder.AddAttribute(53, "data-testid", "system-type-select");
                // FormatValue plus CreateBinder and SetUpdatesAttributeName is the same expansion
                // @bind produces. The select writes straight into _edit.Type on change, and System
                // stays untouched until the parent handles OnSave.
                builder.AddAttribute(54, "value", BindConverter.FormatValue(_edit.Type));
                builder.AddAttribute(55, "onchange", EventCallback.Factory.CreateBinder(this, value => _edit.Type = value, _edit.Type));
                builder.SetUpdatesAttributeName("value");
                // An empty option stands for a system with no type, so the select shows what Save
                // stores.
                if (string.IsNullOrEmpty(_edit.Type))
                    builder.AddMarkupContent(221, "<option value=\"\"></option>");
                // Options appear in the order of ValidSystemTypes. A stored type outside that list
                // has no matching option.
                foreach (var systemType in SystemResource.ValidSystemTypes)
                {
                    builder.OpenElement(56, "option");
                    builder.AddAttribute(57, "value", systemType);
                    builder.AddContent(58, systemType);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else if (!string.IsNullOrWhiteSpace(System.Type))
            {
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "text-zinc-300");
                builder.AddContent(61, System.Type);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(62, "\n\n\n        \n        ");

            // OS
            builder.OpenElement(63, "div");
            builder.AddMarkupContent(64, "<div class=\"text-zinc-400 mb-1\">OS</div>");
            if (_isEditing)
            {
                builder.OpenElement(65, "input");
                builder.AddAttribute(66, "class", InputClass);
                builder.AddAttribute(67, "data-testid", "system-os-input");
                builder.AddAttribute(68, "value", BindConverter.FormatValue(_edit.Os));
                builder.AddAttribute(69, "onchange", EventCallback.Factory.CreateBinder(this, value => _edit.Os = value, _edit.Os));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
            }
            else if (!string.IsNullOrWhiteSpace(System.Os))
            {
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "text-zinc-300");
                builder.AddContent(72, System.Os);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(73, "\n\n        \n        ");

            // Cores
            builder.OpenElement(74, "div");
            builder.AddMarkupContent(75, "<div class=\"text-zinc-400 mb-1\">Cores</div>");
            if (_isEditing)
            {
                builder.OpenElement(76, "input");
                builder.AddAttribute(77, "type", "number");
                builder.AddAttribute(78, "class", InputClass);
                builder.AddAttribute(79, "data-testid", "system-cores-input");
                // InvariantCulture makes the value formatted and parsed with a dot decimal
                // separator, which matches what a number input sends, whatever culture the app
                // runs under.
                builder.AddAttribute(80, "value", BindConverter.FormatValue(_edit.Cores, CultureInfo.InvariantCulture));
                builder.AddAttribute(81, "onchange", EventCallback.Factory.CreateBinder(this, value => _edit.Cores = value, _edit.Cores, CultureInfo.InvariantCulture));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
            }
            else if (System.Cores.HasValue)
            {
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "text-zinc-300");
                builder.AddContent(84, System.Cores);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(85, "\n\n        \n        ");

            // RAM
            builder.OpenElement(86, "div");
            builder.AddMarkupContent(87, "<div class=\"text-zinc-400 mb-1\">RAM (GB)</div>");
            if (_isEditing)
            {
                builder.OpenElement(88, "input");
                builder.AddAttribute(89, "type", "number");
                builder.AddAttribute(90, "class", InputClass);
                builder.AddAttribute(91, "data-testid", "system-ram-input");
                builder.AddAttribute(92, "value", BindConverter.FormatValue(_edit.Ram, CultureInfo.InvariantCulture));
                builder.AddAttribute(93, "onchange", EventCallback.Factory.CreateBinder(this, value => _edit.Ram = value, _edit.Ram, CultureInfo.InvariantCulture));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
            }
            else if (System.Ram.HasValue)
            {
                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "text-zinc-300");
                builder.AddContent(96, System.Ram);
                // The unit is added as separate content, so the edit input holds only the number
                // while the view shows values such as "16 GB".
                builder.AddContent(97, " GB");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(98, "\n\n        \n        ");

            // Runs on
            builder.OpenElement(99, "div");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "text-zinc-400 mb-1");
            builder.AddMarkupContent(102, "\n              Runs On\n\n              ");
            // The "+" button sits outside the _isEditing branch, so a parent can be added from
            // either mode. HandleParentSelected then saves the change immediately.
            builder.OpenElement(103, "button");
            builder.AddAttribute(104, "class", "hover:text-emerald-400 pr-4");
            builder.AddAttribute(105, "title", "Add Runs On");
            builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _selectParentOpen = true));
            builder.AddContent(107, "+");
            builder.CloseElement();
            builder.CloseElement();
            if (_isEditing)
            {
                // The null-conditional makes a null RunsOn compare as false, so both a null list
                // and an empty list render nothing.
                if (_edit.RunsOn?.Count > 0)
                {
                    foreach (var parent in _edit.RunsOn)
                    {
                        builder.OpenElement(108, "button");
                        builder.AddAttribute(109, "type", "button");
                        builder.AddAttribute(110, "class", "hover:text-emerald-400");
                        builder.AddAttribute(111, "title", "Edit Runs On");
                        builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _selectParentOpen = true));
                        builder.AddContent(113, parent);
                        builder.CloseElement();

                        builder.OpenElement(114, "button");
                        builder.AddAttribute(115, "type", "button");
                        builder.AddAttribute(116, "class", "text-red-400 hover:text-red-300 pr-4");
                        builder.AddAttribute(117, "title", "Remove");
                        // Each iteration captures its own parent value in the lambda, so each ✕
                        // removes the name it sits next to.
                        builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleParentDeleted(parent)));
                        builder.AddMarkupContent(119, "\n                            ✕\n                        ");
                        builder.CloseElement();
                    }
                }
            }
            else if (System.RunsOn?.Count > 0)
            {
                foreach (var parent in System.RunsOn)
                {
                    builder.OpenComponent<NavLink>(120);
                    builder.AddComponentParameter(121, "href", "resources/hardware/" + Uri.EscapeDataString(parent));
                    builder.AddComponentParameter(122, "class", "text-emerald-400 text-sm pr-4");
                    builder.AddAttribute(123, "ChildContent", (RenderFragment)(link => link.AddContent(124, parent)));
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.AddMarkupContent(125, "\n\n        ");

            // Drives
            builder.OpenElement(126, "div");
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "flex items-center justify-between mb-1 group");
            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "text-zinc-400");
            builder.AddMarkupContent(131, "Drives\n                    ");
            builder.OpenElement(132, "button");
            builder.AddAttribute(133, "class", "hover:text-emerald-400 group-hover:opacity-100 transition");
            builder.AddAttribute(134, "title", "Add Drive");
            builder.AddAttribute(135, "data-testid", "add-drive-button");
            builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAddDrive));
            builder.AddMarkupContent(137, "\n                        +\n                    ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // A null list and an empty list are treated alike, and only the heading with its add
            // button is shown. Unlike the other fields, drives show in both modes because they are
            // edited through DriveModal, not through _edit.
            if (System.Drives != null && System.Drives.Any())
            {
                foreach (var drive in System.Drives)
                {
                    builder.OpenElement(138, "div");
                    builder.AddAttribute(139, "class", "flex items-center justify-between text-zinc-300 group hover:bg-zinc-800/40 rounded px-1 py-0.5");
                    builder.OpenElement(140, "div");
                    builder.AddAttribute(141, "class", "flex gap-2 group-hover:opacity-100 transition");
                    builder.OpenElement(142, "button");
                    // The id is built from type and size only. For example, an "ssd" of 512 gives
                    // "drive-item-ssd-512", so two drives with equal type and size get the same
                    // test id.
                    builder.AddAttribute(143, "data-testid", $"drive-item-{drive.Type}-{drive.Size}");
                    builder.AddAttribute(144, "class", "hover:text-emerald-400");
                    builder.AddAttribute(145, "title", "Edit Drive");
                    // The closure captures this drive object, and OpenEditDrive looks up its
                    // position in System.Drives.
                    builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditDrive(drive)));
                    builder.AddContent(147, drive.Type);
                    builder.AddMarkupContent(148, " — ");
                    builder.AddContent(149, drive.Size);
                    builder.AddMarkupContent(150, " GB\n                            ");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.AddMarkupContent(151, "\n        ");

            // Tags and labels
            builder.OpenComponent<ResourceTagEditor<SystemResource>>(152);
            builder.AddComponentParameter(153, "Resource", System);
            builder.AddComponentParameter(154, "TestIdPrefix", "system");
            builder.CloseComponent();
            builder.AddMarkupContent(155, "\n\n        ");
            builder.OpenComponent<ResourceLabelEditor<SystemResource>>(156);
            builder.AddComponentParameter(157, "Resource", System);
            builder.AddComponentParameter(158, "TestIdPrefix", "system");
            builder.CloseComponent();
            builder.AddMarkupContent(159, "\n\n\n        ");

            // Notes
            builder.OpenElement(160, "div");
            builder.AddAttribute(161, "class", "md:col-span-2");
            builder.AddMarkupContent(162, "<div class=\"text-zinc-400 mb-1\">Notes</div>");
            if (_isEditing)
            {
                builder.OpenComponent<MarkdownEditor>(163);
                builder.AddComponentParameter(164, "ShowActionButtons", false);
                builder.AddComponentParameter(165, "TestIdPrefix", "system-notes-editor");
                builder.AddComponentParameter(166, "Value", _edit.Notes);
                // The editor reports every change through ValueChanged into _edit.Notes. With
                // ShowActionButtons false, the card's own Save and Cancel are the only way to
                // finish.
                builder.AddComponentParameter(167, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _edit.Notes = value));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MarkdownViewer>(168);
                builder.AddComponentParameter(169, "Value", System.Notes);
                builder.AddComponentParameter(170, "ShowEditButton", false);
                builder.AddComponentParameter(171, "TestIdPrefix", "system-notes-viewer");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(172, "\n\n");

            // Modals
            builder.OpenComponent<HardwareSelectionModal>(173);
            // Each modal's open state is a private flag passed in as IsOpen. IsOpenChanged writes
            // it back, so the modal can close itself without this component closing it.
            builder.AddComponentParameter(174, "IsOpen", _selectParentOpen);
            builder.AddComponentParameter(175, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _selectParentOpen = open));
            builder.AddComponentParameter(176, "Title", "Select a parent");
            // SelectedParentName holds the name last chosen or removed. It stays null until one of
            // the runs-on handlers has run.
            builder.AddComponentParameter(177, "Value", SelectedParentName);
            builder.AddComponentParameter(178, "OnAccept", EventCallback.Factory.Create<string>(this, HandleParentSelected));
            builder.CloseComponent();
            builder.AddMarkupContent(179, "\n");

            builder.OpenComponent<DriveModal>(180);
            builder.AddComponentParameter(181, "IsOpen", _driveModalOpen);
            builder.AddComponentParameter(182, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _driveModalOpen = open));
            // _editingDrive is null when adding, so the modal starts empty. When editing, it holds
            // the drive that was clicked.
            builder.AddComponentParameter(183, "Value", _editingDrive);
            builder.AddComponentParameter(184, "OnSubmit", EventCallback.Factory.Create<Drive>(this, HandleDriveSubmit));
            builder.AddComponentParameter(185, "OnDelete", EventCallback.Factory.Create<Drive>(this, HandleDriveDelete));
            builder.AddComponentParameter(186, "TestIdPrefix", "system");
            builder.CloseComponent();
            builder.AddMarkupContent(187, "\n\n\n");

            builder.OpenComponent<ConfirmModal>(188);
            builder.AddComponentParameter(189, "IsOpen", _confirmDeleteOpen);
            builder.AddComponentParameter(190, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _confirmDeleteOpen = open));
            builder.AddComponentParameter(191, "Title", "Delete system");
            builder.AddComponentParameter(192, "ConfirmText", "Delete");
            builder.AddComponentParameter(193, "ConfirmClass", "bg-red-600 hover:bg-red-500");
            // The confirm modal calls DeleteSystem, which clears _confirmDeleteOpen itself before
            // deleting.
            builder.AddComponentParameter(194, "OnConfirm", EventCallback.Factory.Create(this, DeleteSystem));
            builder.AddComponentParameter(195, "TestIdPrefix", "system-delete");
            builder.AddAttribute(196, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(197, "\n    Are you sure you want to delete ");
                content.OpenElement(198, "strong");
                content.AddContent(199, System.Name);
                content.CloseElement();
                content.AddMarkupContent(200, "?\n    <br>\n    This will detach all dependent systems.\n");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(201, "\n\n");

            builder.OpenComponent<StringValueModal>(202);
            builder.AddComponentParameter(203, "IsOpen", _cloneOpen);
            builder.AddComponentParameter(204, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _cloneOpen = open));
            builder.AddComponentParameter(205, "Title", "Clone system");
            builder.AddComponentParameter(206, "Description", "Enter a name for the cloned system");
            builder.AddComponentParameter(207, "Label", "New system name");
            // The clone name is suggested from the current name. For example, "db" is offered as
            // "db-copy", and the user can change it before submitting.
            builder.AddComponentParameter(208, "Value", System.Name + "-copy");
            builder.AddComponentParameter(209, "OnSubmit", EventCallback.Factory.Create<string>(this, HandleCloneSubmit));
            builder.AddComponentParameter(210, "TestIdPrefix", "system-clone");
            builder.CloseComponent();
            builder.AddMarkupContent(211, "\n\n\n\n");

            builder.OpenComponent<StringValueModal>(212);
            builder.AddComponentParameter(213, "IsOpen", _renameOpen);
            builder.AddComponentParameter(214, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _renameOpen = open));
            builder.AddComponentParameter(215, "Title", "Rename system");
            builder.AddComponentParameter(216, "Description", "Enter a new name for this system");
            builder.AddComponentParameter(217, "Label", "New system name");
            // Rename starts from the current name. HandleRenameSubmit receives whatever string the
            // modal submits.
            builder.AddComponentParameter(218, "Value", System.Name);
            builder.AddComponentParameter(219, "OnSubmit", EventCallback.Factory.Create<string>(this, HandleRenameSubmit));
            builder.AddComponentParameter(220, "TestIdPrefix", "system-rename");
            builder.CloseComponent();
        }

        /// <summary>
        /// System is reassigned inside this component after each persisted change. A later parent
        /// render that passes System again replaces that value.
        /// </summary>
        [Parameter, EditorRequired]
        public SystemResource System { get; set; } = default!;
        /// <summary>
        /// The parent decides what to do with the edited model. If it has no delegate attached,
        /// InvokeAsync completes without effect and the edits are dropped.
        /// </summary>
        [Parameter]
        public EventCallback<SystemEditModel> OnSave { get; set; }
        /// <summary>
        /// The edit model is rebuilt from System each time, so values left over from a cancelled
        /// edit are discarded.
        /// </summary>
        private void BeginEdit()
        {
            _edit = SystemEditModel.From(System);
            _isEditing = true;
        }

        /// <summary>
        /// The flag is cleared before awaiting, so the card goes back to view mode whatever the
        /// parent callback does. The view then shows System, which changes only if the parent
        /// passes a new one.
        /// </summary>
        private async Task Save()
        {
            _isEditing = false;
            await OnSave.InvokeAsync(_edit);
        }

        /// <summary>
        /// _edit is left as is. BeginEdit overwrites it on the next edit, and the runs-on handlers
        /// also rebuild it in view mode.
        /// </summary>
        private void Cancel()
        {
            _isEditing = false;
        }

        /// <summary>
        /// Starts as an empty model so the binders never see null before BeginEdit or a runs-on
        /// handler fills it.
        /// </summary>
        SystemEditModel _edit = new();
        [Inject]
        private IRenameResourceUseCase<SystemResource> RenameUseCase { get; set; } = default!;
        [Inject]
        private NavigationManager Nav { get; set; } = default!;
        private bool _isEditing;
        private bool _selectParentOpen;
        /// <summary>
        /// Passed to HardwareSelectionModal as its Value. It is set by both the select and remove
        /// handlers.
        /// </summary>
        private string? SelectedParentName;
        /// <summary>
        /// Persists a new parent at once in either mode. The other fields are passed from System,
        /// not from _edit.
        /// </summary>
        private async Task HandleParentSelected(string name)
        {
            SelectedParentName = name;

            // In edit mode the pending list in _edit is the base, so parents added or removed
            // earlier in the same edit are kept.
            var runsOn = (_isEditing ? _edit.RunsOn : System.RunsOn) ?? new List<string>();
            // ToList makes a new list, so adding below never mutates _edit.RunsOn or System.RunsOn
            // directly. For example, ["host-a", " "] becomes ["host-a"].
            runsOn = runsOn.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            // A duplicate or blank name leaves the list unchanged, but the update below still
            // runs. For example, selecting "host-b" on ["host-a"] gives ["host-a", "host-b"],
            // while selecting "host-a" again gives ["host-a"].
            if (!string.IsNullOrWhiteSpace(name) && !runsOn.Contains(name))
                runsOn.Add(name);

            // The other fields are written as stored, so pending edits stay unsaved until Save.
            await UpdateUseCase.ExecuteAsync(
                System.Name,
                System.Type,
                System.Os,
                System.Cores,
                System.Ram,
                runsOn,
                System.Notes);


            // System is reloaded by name so the card shows what was stored, not the local list.
            System = await GetByNameUseCase.ExecuteAsync(System.Name);

            // In edit mode, only RunsOn is copied into _edit, so other pending edits survive. In
            // view mode, _edit is rebuilt from the reloaded System.
            if (_isEditing)
                _edit.RunsOn = runsOn;
            else
                _edit = SystemEditModel.From(System);
        }
        /// <summary>
        /// Removes one parent and persists the result at once, with the same mode rules as
        /// HandleParentSelected.
        /// </summary>
        private async Task HandleParentDeleted(string name)
        {
            // A blank name returns before anything is stored or reloaded.
            if (string.IsNullOrWhiteSpace(name))
                return;

            SelectedParentName = name;

            // Update the backing model directly
            var runsOn = (_isEditing ? _edit.RunsOn : System.RunsOn) ?? new List<string>();
            // The filtered list is also assigned to System.RunsOn, so the shown list drops the
            // name even before the reload. For example, ["a", "b"] with "a" removed becomes ["b"],
            // and every copy of "a" is removed.
            runsOn = System.RunsOn =
                runsOn
                    .Where(x => !string.IsNullOrWhiteSpace(x) && x != name)
                    .ToList();

            // As in HandleParentSelected, the other fields come from System, so pending edits in
            // _edit are not written here.
            await UpdateUseCase.ExecuteAsync(
                System.Name,
                System.Type,
                System.Os,
                System.Cores,
                System.Ram,
                runsOn,
                System.Notes);


            System = await GetByNameUseCase.ExecuteAsync(System.Name);

            // Keeps the edit model in step with the stored list. The reasoning is the same as in
            // HandleParentSelected.
            if (_isEditing)
                _edit.RunsOn = runsOn;
            else
                _edit = SystemEditModel.From(System);
        }
        private bool _driveModalOpen;
        /// <summary>
        /// -1 means the open drive modal is adding a drive. Any other value is the position in
        /// System.Drives being edited or removed.
        /// </summary>
        private int _editingDriveIndex;
        private Drive? _editingDrive;
        /// <summary>
        /// Clearing both fields before opening makes HandleDriveSubmit take the add path and the
        /// modal start empty.
        /// </summary>
        private void OpenAddDrive()
        {
            _editingDriveIndex = -1;
            _editingDrive = null;
            _driveModalOpen = true;
        }

        private void OpenEditDrive(Drive drive)
        {
            _editingDrive = drive;
            System.Drives ??= new();
            // IndexOf returns -1 when the drive is not in the list, and HandleDriveSubmit then
            // takes the add path. The ??= line ensures IndexOf never runs on null.
            _editingDriveIndex = System.Drives.IndexOf(drive);
            _driveModalOpen = true;
        }

        /// <summary>
        /// The drive is stored through the add or update use case, chosen by _editingDriveIndex,
        /// and System is then reloaded so the list shows stored values.
        /// </summary>
        private async Task HandleDriveSubmit(Drive drive)
        {

            System.Drives ??= new();
            // Missing values are replaced before storing: a null type becomes "hdd" and a null
            // size becomes 0. For example, a drive with type null and size 256 is stored as "hdd"
            // with size 256.
            if (_editingDriveIndex < 0)
            {
                await AddDriveUseCase.ExecuteAsync(
                    System.Name,
                    type: drive.Type ?? "hdd",
                    size: drive.Size ?? 0);
            }
            else
            {
                // Updates address the drive by its list position, not by identity. The index must
                // still match the stored order when this runs.
                await UpdateDriveUseCase.ExecuteAsync(
                    System.Name,
                    index: _editingDriveIndex,
                    type: drive.Type ?? "hdd",
                    size: drive.Size ?? 0);
            }
            
            
            // System is reloaded, not patched locally, so the card reflects what the use case
            // stored, including the defaults above.
            System = await GetByNameUseCase.ExecuteAsync(System.Name);
            StateHasChanged();
        }

        private async Task HandleDriveDelete(Drive drive)
        {
            // The drive is removed by _editingDriveIndex, the position recorded when OpenEditDrive
            // opened the modal.
            await RemoveDriveUseCase.ExecuteAsync(System.Name, _editingDriveIndex);
            System = await GetByNameUseCase.ExecuteAsync(System.Name);
            StateHasChanged();
        }
        /// <summary>
        /// Receives the deleted system's name once the delete use case has finished.
        /// </summary>
        [Parameter]
        public EventCallback<string> OnDeleted { get; set; }
        private bool _confirmDeleteOpen;

        private void ConfirmDelete()
        {
            _confirmDeleteOpen = true;
        }

        /// <summary>
        /// Closes the modal first, deletes by the current name, then notifies the parent only if a
        /// handler is attached.
        /// </summary>
        private async Task DeleteSystem()
        {
            _confirmDeleteOpen = false;

            await DeleteUseCase.ExecuteAsync(System.Name);

            if (OnDeleted.HasDelegate)
                await OnDeleted.InvokeAsync(System.Name);
        }
        private bool _cloneOpen;

        private void OpenClone()
        {
            _cloneOpen = true;
        }

        /// <summary>
        /// Clones under the submitted name, then navigates to the clone's page. The name is escaped
        /// as in the header link, so "web 02" becomes "resources/systems/web%2002".
        /// </summary>
        private async Task HandleCloneSubmit(string newName)
        {
            await CloneUseCase.ExecuteAsync(System.Name, newName);
            // The card leaves its current page here; this component does not reload System.
            Nav.NavigateTo($"resources/systems/{Uri.EscapeDataString(newName)}");
        }
        private bool _renameOpen;
        private void OpenRename()
        {
            _renameOpen = true;
        }

        /// <summary>
        /// Renames, then navigates to the page under the new name, because the old URL is built
        /// from the old name.
        /// </summary>
        private async Task HandleRenameSubmit(string newName)
        {
            await RenameUseCase.ExecuteAsync(System.Name, newName);
            Nav.NavigateTo($"resources/systems/{Uri.EscapeDataString(newName)}");
        }
        /// <summary>
        /// Injected domain use cases. Each one used here takes the system's current name as its
        /// key, which is why every handler reads System.Name before changing anything.
        /// </summary>
        [Inject] private ICloneResourceUseCase<SystemResource> CloneUseCase { get; set; } = default!;
        [Inject] private IDeleteResourceUseCase<SystemResource> DeleteUseCase { get; set; } = default!;
        [Inject]
        private IRemoveDriveUseCase<SystemResource> RemoveDriveUseCase { get; set; } = default!;
        [Inject]
        private IUpdateDriveUseCase<SystemResource> UpdateDriveUseCase { get; set; } = default!;
        [Inject] private IAddDriveUseCase<SystemResource> AddDriveUseCase { get; set; } = default!;
        [Inject]
        private IGetResourceByNameUseCase<SystemResource> GetByNameUseCase { get; set; } = default!;
        /// <summary>
        /// Receives every field of the system in one call. The runs-on handlers pass the stored
        /// values for the fields they do not change.
        /// </summary>
        [Inject]
        private UpdateSystemUseCase UpdateUseCase { get; set; } = default!;
    }
}
