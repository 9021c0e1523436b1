using RackPeek.Domain.Resources.Services;

namespace Shared.Rcl.Services;

/// <summary>
/// The working copy of a service's editable fields while its card is in edit mode; the network
/// fields are flattened out of Service.Network.
/// </summary>
public class ServiceEditModel
{
    public string Name { get; set; } = string.Empty;
    public string? Ip { get; set; }
    public int? Port { get; set; }
    public string? Protocol { get; set; }
    public string? Url { get; set; }
    public List<string>? RunsOn { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// RunsOn is copied into a new list, so editing the model never changes the service.
    /// </summary>
    public static ServiceEditModel From(Service service)
    {
        return new ServiceEditModel
        {
            Name = service.Name,
            Ip = service.Network?.Ip,
            Port = service.Network?.Port,
            Protocol = service.Network?.Protocol,
            Url = service.Network?.Url,
            RunsOn = service.RunsOn?.ToList(),
            Notes = service.Notes
        };
    }
}
