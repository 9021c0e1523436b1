/*
 * Backs a Blazor card that shows one service and lets the user edit, clone, rename or delete it
 * and add or remove RunsOn parents. Edits go to a separate edit model copied from Service, and
 * Save sends that model through the update use case before raising OnSave. Parent changes are
 * written to storage at once, Service is reloaded by name, and then the edit model is brought into
 * line. Clone and rename navigate to the new name's page, and delete raises OnDeleted. Two helpers
 * build http or https links, one from the stored URL and one from the IP and port.
 */
using System.Net;
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources.Services;
using RackPeek.Domain.Resources.Services.UseCases;
using RackPeek.Domain.UseCases;
using Uri = System.Uri;

namespace Shared.Rcl.Services;

public partial class ServiceCardComponent
{
    /// <summary>
    /// Working copy of the form. BeginEdit replaces it with a fresh snapshot, so fields changed
    /// before a Cancel are dropped on the next edit.
    /// </summary>
    private ServiceEditModel _edit = new();
    
    private bool _cloneOpen;
    
    private bool _isEditing;
    
    [Parameter, EditorRequired]
    public Service Service { get; set; } = null!;

    [Parameter]
    public EventCallback<string> OnSave { get; set; } 

    private void OpenClone()
    {
        _cloneOpen = true;
    }
    private async Task HandleCloneSubmit(string newName)
    {
        await CloneUseCase.ExecuteAsync(Service.Name, newName);

        // Escaping keeps the name a single path segment, so "my svc" becomes "my%20svc".
        Nav.NavigateTo($"resources/services/{Uri.EscapeDataString(newName)}");

    }
    
    [Inject] NavigationManager Nav { get; set; } = null!;
    
    [Inject] IRenameResourceUseCase<Service> RenameUseCase { get; set; } = null!;
    
    [Inject] ICloneResourceUseCase<Service> CloneUseCase { get; set; } = null!;
    
    [Inject] IDeleteResourceUseCase<Service> DeleteUseCase { get; set; } = null!;
    
    [Inject] IGetResourceByNameUseCase<Service> GetByNameUseCase { get; set; } = null!;
    
    [Inject] UpdateServiceUseCase UpdateUseCase { get; set; } = null!;

    
    private void BeginEdit()
    {
        _edit = ServiceEditModel.From(Service);
        _isEditing = true;
    }

    private async Task Save()
    {
        _isEditing = false;

        await UpdateUseCase.ExecuteAsync(
            _edit.Name,
            _edit.Ip,
            _edit.Port,
            _edit.Protocol,
            _edit.Url,
            _edit.RunsOn,
            _edit.Notes
        );

        // The callback gets the name the card was bound to, not _edit.Name.
        await OnSave.InvokeAsync(Service.Name);
    }

    private void Cancel()
    {
        _isEditing = false;
    }

    // --- Select Parent modal
    private bool _selectParentOpen;
    private string? SelectedParentName;

    private async Task HandleParentSelected(string name)
    {
        SelectedParentName = name;
        
        // While editing, the pending list is the base, so parents picked earlier in the same edit
        // are kept.
        var runsOn = (_isEditing ? _edit.RunsOn : Service.RunsOn) ?? new List<string>();
        // ToList makes a new list, so the Add below never changes _edit.RunsOn or Service.RunsOn
        // directly.
        runsOn = runsOn.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

        if (!string.IsNullOrWhiteSpace(name) && !runsOn.Contains(name))
            runsOn.Add(name);

        // The stored network fields and notes are written back unchanged, so only RunsOn differs
        // and unsaved edits to these fields wait for Save.
        await UpdateUseCase.ExecuteAsync(
            Service.Name,
            Service.Network?.Ip, Service.Network?.Port, Service.Network?.Protocol, Service.Network?.Url,
            runsOn,
            Service.Notes
        );

        // Reloading makes the card show the stored record rather than local guesses.
        Service = await GetByNameUseCase.ExecuteAsync(Service.Name);

        // While editing, only RunsOn is overwritten, so the other unsaved form fields survive.
        if (_isEditing)
            _edit.RunsOn = runsOn;
        else
            _edit = ServiceEditModel.From(Service);
    }
    
    private async Task HandleParentDeleted(string name)
    {
        if (string.IsNullOrWhiteSpace(name)) return;

        SelectedParentName = name;

        var runsOn = (_isEditing ? _edit.RunsOn : Service.RunsOn) ?? new List<string>();
        // This drops blank entries and every exact, case-sensitive match of name.
        runsOn = runsOn
            .Where(x => !string.IsNullOrWhiteSpace(x) && x != name)
            .ToList();

        await UpdateUseCase.ExecuteAsync(
            Service.Name,
            Service.Network?.Ip,
            Service.Network?.Port,
            Service.Network?.Protocol,
            Service.Network?.Url,
            runsOn,
            Service.Notes
        );
        
        Service = await GetByNameUseCase.ExecuteAsync(Service.Name);

        if (_isEditing)
            _edit.RunsOn = runsOn;
        else
            _edit = ServiceEditModel.From(Service);
    }

    // --- Delete
    private bool _confirmDeleteOpen;
    
    [Parameter] 
    public EventCallback<string> OnDeleted { get; set; }

    private void ConfirmDelete() => _confirmDeleteOpen = true;

    private async Task DeleteService()
    {
        _confirmDeleteOpen = false;
        await DeleteUseCase.ExecuteAsync(Service.Name);
        // The event is raised only when a parent has subscribed.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Service.Name);
    }

// --- Rename

    private bool _renameOpen;
    private void OpenRename()
    {
        _renameOpen = true;
    }
    
    private async Task HandleRenameSubmit(string newName)
    {
        await RenameUseCase.ExecuteAsync(Service.Name, newName);

        Nav.NavigateTo($"resources/services/{Uri.EscapeDataString(newName)}");
    }
    
    private string? GetUrlHref()
    {
        var url = Service.Network?.Url?.Trim();

        if (string.IsNullOrEmpty(url))
            return null;

        if (!Uri.TryCreate(url, UriKind.Absolute, out var parsed))
            return null;

        if (parsed.Scheme != Uri.UriSchemeHttp && parsed.Scheme != Uri.UriSchemeHttps)
            return null;

        return parsed.AbsoluteUri;
    }

    private string? GetBrowsableHref()
    {
        var ip = Service.Network?.Ip;
        var port = Service.Network?.Port;

        if (string.IsNullOrWhiteSpace(ip) || port is null)
            return null;

        var protocol = Service.Network?.Protocol?.Trim().ToLowerInvariant();

        // A missing or other protocol such as "tcp" falls back to http.
        var scheme = protocol switch
        {
            "https" => "https",
            "http"  => "http",
            _       => "http" // default fallback
        };

        // A port outside 0 to 65535 or an address that makes no URI gives no link.
        if (port is < IPEndPoint.MinPort or > IPEndPoint.MaxPort)
            return null;

        var uri = new UriBuilder(scheme, ip)
        {
            Port = port.Value
        };

        return Uri.TryCreate(uri.ToString(), UriKind.Absolute, out var parsed) ? parsed.ToString() : null;
    }

}
