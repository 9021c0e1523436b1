/*
 * Backs a card component that shows one firewall and lets the user edit its fields, manage its
 * ports, and delete, rename or clone it. Each change goes through an injected use case keyed by
 * the firewall's current name. After field and port changes, the card reloads the firewall by that
 * name so it shows the stored result. Boolean flags open and close the edit form and the modals,
 * and the port modal shares the index of the port being edited.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources.Firewalls;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Ports;
using Shared.Rcl.Components;
using Shared.Rcl.Modals;

namespace Shared.Rcl.Firewalls;

public partial class FirewallCardComponent
{
    [Parameter, EditorRequired] public Firewall Firewall { get; set; } = default!;

    private bool _isEditing;
    private bool _portModalOpen;
    /// <summary>
    /// -1 marks an add, and any other value is the position of the port being edited or deleted.
    /// </summary>
    private int _editingPortIndex;
    private Port? _editingPort;
    private bool _confirmDeleteOpen;
    private bool _renameOpen;
    private bool _cloneOpen;

    /// <summary>
    /// Holds a detached copy of the editable fields, so Cancel can drop changes without touching
    /// the Firewall parameter.
    /// </summary>
    private FirewallEditModel _edit = new();

    public class FirewallEditModel
    {
        public string? Model { get; set; }
        public bool? Managed { get; set; }
        public bool? Poe { get; set; }
        public string? Notes { get; set; }

        public static FirewallEditModel From(Firewall firewall) => new()
        {
            Model = firewall.Model,
            Managed = firewall.Managed,
            Poe = firewall.Poe,
            Notes = firewall.Notes
        };
    }

    private void BeginEdit()
    {
        // Takes a fresh snapshot each time, so edits left over from an earlier cancelled session
        // are dropped.
        _edit = FirewallEditModel.From(Firewall);
        _isEditing = true;
    }

    private async Task Save()
    {
        // Leaves edit mode before the awaits, so the form is gone while the update and reload run.
        _isEditing = false;

        await UpdateUseCase.ExecuteAsync(
            Firewall.Name,
            _edit.Model,
            _edit.Managed,
            _edit.Poe,
            _edit.Notes);

        // refresh from store
        Firewall = await GetByNameUseCase.ExecuteAsync(Firewall.Name);
    }

    private void Cancel()
    {
        _isEditing = false;
    }

    private void OpenAddPort()
    {
        _editingPortIndex = -1;
        _editingPort = null;
        _portModalOpen = true;
    }

    private void OpenEditPort(Port port)
    {
        // Creates an empty list when Ports is null, so IndexOf cannot fail on it.
        Firewall.Ports ??= [];
        // If IndexOf finds no match it returns -1, and HandlePortSubmit then adds the port instead
        // of updating it.
        _editingPortIndex = Firewall.Ports.IndexOf(port);
        _editingPort = port;
        _portModalOpen = true;
    }

    private async Task HandlePortSubmit(Port port)
    {
        if (_editingPortIndex < 0)
        {
            await AddPortUseCase.ExecuteAsync(Firewall.Name, port.Type, port.Speed, port.Count);
        }
        else
        {
            await UpdatePortUseCase.ExecuteAsync(Firewall.Name, _editingPortIndex, port.Type, port.Speed, port.Count);
        }

        // Reloads the firewall because the port use cases change the stored copy, not the Ports
        // list held here.
        Firewall = await GetByNameUseCase.ExecuteAsync(Firewall.Name);
        StateHasChanged();
    }

    /// <summary>
    /// Ignores its argument and removes the port at the index saved by OpenEditPort.
    /// </summary>
    private async Task HandlePortDelete(Port _)
    {
        await RemovePortUseCase.ExecuteAsync(Firewall.Name, _editingPortIndex);
        Firewall = await GetByNameUseCase.ExecuteAsync(Firewall.Name);
        StateHasChanged();
    }

    // delete
    [Parameter] public EventCallback<string> OnDeleted { get; set; }

    private void ConfirmDelete()
    {
        _confirmDeleteOpen = true;
    }

    private async Task DeleteFirewall()
    {
        _confirmDeleteOpen = false;

        await DeleteUseCase.ExecuteAsync(Firewall.Name);

        // Sends the deleted name only when a parent has bound OnDeleted.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Firewall.Name);
    }

    // rename
    [Inject] private NavigationManager Nav { get; set; } = default!;
    [Inject] private IRenameResourceUseCase<Firewall> RenameUseCase { get; set; } = default!;
    [Inject] private ICloneResourceUseCase<Firewall> CloneUseCase { get; set; } = default!;
    [Inject] private IDeleteResourceUseCase<Firewall> DeleteUseCase { get; set; } = default!;
    [Inject] private IRemovePortUseCase<Firewall> RemovePortUseCase { get; set; } = default!;
    [Inject] private IUpdatePortUseCase<Firewall> UpdatePortUseCase { get; set; } = default!;
    [Inject] private IAddPortUseCase<Firewall> AddPortUseCase { get; set; } = default!;
    [Inject] private IGetResourceByNameUseCase<Firewall> GetByNameUseCase { get; set; } = default!;
    [Inject] private UpdateFirewallUseCase UpdateUseCase { get; set; } = default!;

    private void OpenRename()
    {
        _renameOpen = true;
    }

    private async Task HandleRenameSubmit(string newName)
    {
        await RenameUseCase.ExecuteAsync(Firewall.Name, newName);

        // Escapes the new name for the URL path, so a name such as "fw 1" becomes "fw%201".
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }

    private void OpenClone()
    {
        _cloneOpen = true;
    }

    private async Task HandleCloneSubmit(string newName)
    {
        await CloneUseCase.ExecuteAsync(Firewall.Name, newName);
        // Opens the clone's own page rather than staying on the source firewall.
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }
}
