/*
 * Saving an uploaded file: what kind of file it is, and what the upload answers (the file's URL,
 * or the errors).
 */
using Microsoft.AspNetCore.Http;

namespace Lanvolio;

public interface IFileUploader
{
    Task<UploadResult> UploadAsync(IFormFile file, string folder, UploadMode mode);
}

public enum UploadMode { Image, Document }

public class UploadResult
{
    public bool Succeeded { get; init; }
    public IEnumerable<string> Errors { get; init; } = [];
    public ImageResult ImageResult { get; init; }

    public static UploadResult Success(ImageResult image = null) => new() { Succeeded = true, ImageResult = image };
    public static UploadResult Failure(string error) => new() { Errors = [error] };
}

public record ImageResult(string Url);
