// Stand-in for the app's backend (which can't be had): the upload host (utils/uploadhost), chunked multipart uploads kept in memory, and /media/* files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Server
{
    public static class UploadsEndpoints
    {
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.1\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
        private static readonly Regex Range = new Regex(@"bytes\s+(\d+)-(\d+)/(\d+)");

        public static void Map(RouteGroupBuilder api, WebApplication app)
        {
            // {"uri":"<loopback upload URL>","ident":"<batch ident>"}: a new batch per call.
            api.MapGet("/utils/uploadhost", (HttpContext http, Store s) =>
            {
                var batch = Store.NewHex(8);
                lock (s.Sync) s.UploadBatches[batch] = http.Me().Id;
                return Results.Json(new { uri = http.Request.Url("/upload/" + batch), ident = batch });
            });

            // <uri>?job=N[&ident=<file ident>]: multipart field "filedata" (the last part is the current chunk), header Content-Range: bytes start-end/total.
            // Answers {"ident","error","complete","mime"}; the client sends "&ident=" without "?" when no job was added, so it may sit in the path.
            app.MapPost("/upload/{**rest}", async (string rest, HttpRequest r, Store s) =>
            {
                string batch = rest ?? "", ident = r.Query["ident"];
                var amp = batch.IndexOf('&');
                if (amp >= 0)
                {
                    ident ??= batch.Substring(amp + 1).Split('&').Where(p => p.StartsWith("ident=")).Select(p => p.Substring(6)).FirstOrDefault();
                    batch = batch.Substring(0, amp);
                }
                var file = r.HasFormContentType ? (await r.ReadFormAsync()).Files is var fs ? fs.GetFiles("filedata").LastOrDefault() ?? fs.LastOrDefault() : null : null;
                if (file == null) return Results.Json(new { ident, error = Store.NoFiles, complete = false, mime = (string)null });
                var bytes = new byte[file.Length];
                using (var st = file.OpenReadStream()) await st.ReadExactlyAsync(bytes);
                var m = Range.Match(r.Headers["Content-Range"].ToString());
                long start = m.Success ? long.Parse(m.Groups[1].Value) : 0, total = m.Success ? long.Parse(m.Groups[3].Value) : bytes.Length;
                long end = Math.Min(m.Success ? long.Parse(m.Groups[2].Value) : total, total);
                lock (s.Sync)
                {
                    if (!s.UploadBatches.ContainsKey(batch)) return Results.Json(new { ident, error = 401, complete = false, mime = (string)null });
                    if (ident == null || !s.Uploads.TryGetValue(ident, out var up))
                    {
                        up = new Upload { Ident = Store.NewHex(8), Batch = batch, FileName = Path.GetFileName(file.FileName), Mime = MimeOf(file.FileName) };
                        s.Uploads[up.Ident] = up;
                    }
                    if (up.Data.Length < total) Array.Resize(ref up.Data, (int)total);
                    var len = (int)Math.Max(0, Math.Min(bytes.Length, end - start));
                    Array.Copy(bytes, 0, up.Data, start, len);
                    up.Total = total;
                    up.Received = Math.Max(up.Received, start + len);
                    return Results.Json(new { ident = up.Ident, error = 0, complete = up.Complete, mime = up.Mime });
                }
            });

            // Uploaded files by ident, and the seed's files as tiny placeholders (PNG picture, PDF, empty video, HTML page); 404 for anything else.
            app.MapGet("/media/{**path}", (string path, Store s) =>
            {
                path ??= "";
                lock (s.Sync)
                {
                    if (path.StartsWith("uploads/") && s.Uploads.TryGetValue(Path.GetFileNameWithoutExtension(path), out var up))
                        return Results.Bytes(up.Data, up.Mime);
                    if (!s.MediaPaths.Contains("/media/" + path)) return Results.NotFound();
                }
                var ext = Path.GetExtension(path).ToLowerInvariant();
                return ext == ".pdf" ? Results.Bytes(Pdf, "application/pdf")
                     : ext == ".mp4" || ext == ".m3u8" ? Results.Bytes(Array.Empty<byte>(), "video/mp4")
                     : ext == ".html" ? Results.Content("<html><body><p>" + Path.GetFileName(path) + "</p></body></html>", "text/html")
                     : Results.Bytes(Png, "image/png");
            });
        }

        public static string MediaPath(Upload up) => "/media/uploads/" + up.Ident + Path.GetExtension(up.FileName ?? "");

        // A complete upload by file ident (of the given batch, when one is given); null otherwise.
        public static Upload Take(Store s, string fileIdent, string batch)
            => fileIdent != null && s.Uploads.TryGetValue(fileIdent, out var up) && up.Complete && (batch == null || up.Batch == batch) ? up : null;

        // All complete uploads named in "files": idents as strings, or objects with "ident" (or Item1, a serialised Tuple).
        public static List<Upload> TakeAll(Store s, Body b)
        {
            var batch = b.Str("ident");
            var idents = b.Prop("files") is JsonElement f && f.ValueKind == JsonValueKind.Array
                ? f.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.String ? e.GetString()
                    : e.ValueKind == JsonValueKind.Object ? (e.TryGetProperty("ident", out var i) || e.TryGetProperty("Item1", out i) ? i.GetString() : null) : null).ToList()
                : b.Strs("files");
            return idents.Select(id => Take(s, id, batch)).Where(u => u != null).ToList();
        }

        public static string Nth(List<string> list, int i) => i < list.Count ? list[i] : null;

        private static string MimeOf(string name) => Path.GetExtension(name ?? "").ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg", ".png" => "image/png", ".gif" => "image/gif", ".mp4" => "video/mp4",
            ".mov" => "video/quicktime", ".3gp" => "video/3gpp", ".pdf" => "application/pdf", _ => "application/octet-stream",
        };
    }
}
