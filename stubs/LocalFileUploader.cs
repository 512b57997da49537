/*
 * Stand-in for the outside file store (IFileUploader): saves each upload into the folder set as
 * "Uploads" in appsettings and answers the file's path under the program's BaseUrl.
 */
using Lanvolio.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Lanvolio.Stubs;

public class LocalFileUploader(IConfiguration configuration, IOptions<AppConfig> config) : IFileUploader
{
    public async Task<UploadResult> UploadAsync(IFormFile file, string folder, UploadMode mode)
    {
        if (mode == UploadMode.Image && file.ContentType?.StartsWith("image/") != true)
            return UploadResult.Failure("The file is not an image");
        var uploads = configuration["Uploads"] ?? "uploads";
        var directory = Path.Combine(AppContext.BaseDirectory, uploads, folder);
        Directory.CreateDirectory(directory);
        var name = $"{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
        await using (var stream = File.Create(Path.Combine(directory, name)))
            await file.CopyToAsync(stream);
        return UploadResult.Success(new ImageResult($"{config.Value.BaseUrl}/{uploads}/{folder}/{name}"));
    }
}
