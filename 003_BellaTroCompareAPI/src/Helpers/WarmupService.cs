using BellaTro.Compare.API.Models;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.Options;

namespace BellaTro.Compare.API.Helpers;

/// <summary>
/// Builds the JSON metadata of the compare response while the host starts, so the first
/// comparison does not wait for the polymorphic resolver to scan the model assembly.
/// </summary>
public class WarmupService : IHostedService
{
    private readonly IOptions<JsonOptions> _jsonOptions;
    private readonly ILogger<WarmupService> _logger;

    public WarmupService(IOptions<JsonOptions> jsonOptions, ILogger<WarmupService> logger)
    {
        _jsonOptions = jsonOptions;
        _logger = logger;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        _jsonOptions.Value.SerializerOptions.GetTypeInfo(typeof(CompareResponse));
        _logger.LogDebug("Warmup finished.");
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
