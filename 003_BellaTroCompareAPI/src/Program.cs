/*
 * Runs either as a one-shot command or as a web API. With `--install` or `--uninstall`, it
 * initializes licensing, publishes an analytics event and exits. Otherwise it builds a slim
 * ASP.NET Core host, which involves layered JSON configuration, console logging, optional rolling
 * file logging, custom JSON serialization, open CORS, a memory cache and singleton services. It
 * initializes the license singleton before mapping the endpoint classes and running. Both paths
 * read configuration through `SetConfigFiles`, so they see the same settings.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NReco.Logging.File;
using BellaTro.Compare.API.Endpoints;
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Json;
using BellaTro.Tools.Licensing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BellaTro.Compare.API;

public class Program
{
    public static void Main(string[] args)
    {
        // Either flag stops startup before any web host is built, even if other arguments are
        // present.
        if (args.Contains("--install") || args.Contains("--uninstall"))
        {
            ProcessCommandLineArgs(args);
            return;
        }
        StartWebApplication(args);
    }

    private static void StartWebApplication(string[] args)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        // These files are added after the slim builder's default sources, so for equal keys their
        // values take precedence.
        SetConfigFiles(builder.Configuration);
        builder.Logging.AddConsole();

        // File logging is turned on only when `Logging:File:Path` holds a non-empty value.
        var fileLoggerPath = builder.Configuration.GetSection("Logging").GetSection("File").GetValue<string>("Path");
        if (!string.IsNullOrEmpty(fileLoggerPath))
            builder.Logging.AddFile(fileLoggerPath, options =>
            {
                options.Append = true;
                // Each log file rolls over at 1,024,000 bytes, and at most 10 rolled files are
                // kept.
                options.FileSizeLimitBytes = 1024000;
                options.MaxRollingFiles = 10;
                options.FormatLogEntry = LogHelper.FormatLogEntry;
            });

        builder.Services.ConfigureHttpJsonOptions(options =>
        {
            // Enums are written as lower kebab-case strings, and the `true` argument lets integer
            // enum values still be read.
            options.SerializerOptions.Converters.Add(new JsonStringEnumConverter(JsonNamingPolicy.KebabCaseLower, true));
            // Assigning `TypeInfoResolver` resets the resolver chain to this one resolver. The
            // next line then appends the source-generated context, which is consulted only when
            // the polymorphic resolver returns nothing.
            options.SerializerOptions.TypeInfoResolver = new PolymorphicTypeResolver();
            options.SerializerOptions.TypeInfoResolverChain.Add(SourceGenerationContext.Default);
        });

        builder.Services.AddCors(options =>
        {
            options.AddDefaultPolicy(policy =>
            {
                policy.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader();
            });
        });

        builder.Services.AddMemoryCache();
        builder.Services.AddSingleton<LicenseHelper>();
        builder.Services.AddSingleton<ResultCache>();
        builder.Services.AddHostedService<WarmupService>();

        // The license is initialized after `Build` so that it uses the container's singleton, and
        // before `Run`, so requests never reach an uninitialized license.
        var app = builder.Build();

        // Initialize license
        app.Services.GetService<LicenseHelper>()!.Initialize(
            ApplicationHelper.GetLicenseSettingsPath(),
            ApplicationHelper.GetLicenseConfiguration(app.Configuration));

        // Endpoints in separate classes to clean up the Program class
        InitializeEndpoint.Create(app);
        CompareEndpoint.Create(app);
        ExportEndpoint.Create(app);
        AiExportEndpoint.Create(app);

        app.UseCors();

        app.Run();
    }

    private static void ProcessCommandLineArgs(string[] args)
    {
        // This part overrides whatever the normal startup does as I didn't want to restructure the whole program to deal with most scenarios
        var license = new LicenseHelper(null);
        // No host exists on this path, so a standalone configuration is built from the same files.
        // The helper is constructed directly instead of being resolved from a container.
        license.Initialize(ApplicationHelper.GetLicenseSettingsPath(), ApplicationHelper.GetLicenseConfiguration(SetConfigFiles(new ConfigurationBuilder()).Build()));

        if (args.Contains("--install"))
        {
            Console.WriteLine("Publishing install analytics...");
            license.TryRegisterInstallAnalytics();
            Console.WriteLine("... ok!");
            // `Environment.Exit` ends the process here with code 0.
            Environment.Exit(0);
        }
        else if (args.Contains("--uninstall"))
        {
            Console.WriteLine("Publishing uninstall analytics...");
            license.TryRegisterUninstallAnalytics();
            Console.WriteLine("... ok!");
            Environment.Exit(0);
        }
    }

    /// <summary>
    /// Later files override earlier ones. The installation `appsettings.json` is required, so a
    /// missing file throws. The development file and the per-user AppData file are optional. The
    /// builder is returned so the caller can chain `Build`.
    /// </summary>
    private static IConfigurationBuilder SetConfigFiles(IConfigurationBuilder manager)
    {
        manager.AddJsonFile(Path.Combine(ApplicationHelper.GetInstallationLocation(), "appsettings.json"), false);
        manager.AddJsonFile(Path.Combine(ApplicationHelper.GetInstallationLocation(), "appsettings.Development.json"), true);

        // `%AppData%` is expanded from the environment, and the path uses Windows separators.
        manager.AddJsonFile(Environment.ExpandEnvironmentVariables(@"%AppData%\BellaTro Compare\config\appsettings.json"), true);

        return manager;
    }
}
