/*
 * Uploads local files to an upload host over HTTP in chunks of 2,560,000 bytes, each sent as its
 * own multipart/form-data POST. The first chunk goes without an ident, and the server's JSON reply
 * supplies an Ident that later chunks add to the URL, tying the chunks of one file together. After
 * the last chunk, the final reply decides whether the file counts as a success or an error. Events
 * report progress, per-file outcomes and the final list of (Ident, Mime) pairs. Files are
 * processed one after another, and any exception deletes the local file and stops the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Quatetro.Services.Network.Upload;
using Quatetro.ViewModels;
using Quatetro.Services;

namespace Quatetro.Droid.Services
{
    public class UploadHelperService : IUploadHelperService
    {
        #region events

        /// <summary>
        /// Raised once after every file has been handled, with the same list that UploadFile
        /// returns.
        /// </summary>
        public event ResultEventHandler<Tuple<string, string>> OnFinished;

        /// <summary>
        /// Raised with the local file path as sender when a file's final reply is accepted.
        /// </summary>
        public event TypeEventHandler<IdentJsonResult> OnFileSuccess;

        public event TypeEventHandler<IdentJsonResult> OnFileError;

        /// <summary>
        /// Raised with the file path as sender after each chunk that is followed by another,
        /// carrying the new chunk index and the total.
        /// </summary>
        public event ProgressEventHandler OnProgress;

        /// <summary>
        /// Raised with false after each non-final chunk.
        /// </summary>
        public event TypeEventHandler<bool> OnProcessing;

        #endregion

        #region nested classes

        /// <summary>
        /// One part of a multipart body, made of header lines plus a data stream; Header stays null
        /// until GenerateHeaderFooterData runs.
        /// </summary>
        private class MimePart
        {
            private NameValueCollection _headers = new NameValueCollection();
            public NameValueCollection Headers { get { return _headers; } }

            public byte[] Header { get; protected set; }

            /// <summary>
            /// Builds the opening boundary, one line per header and a blank line, then stores the
            /// encoded bytes in Header and returns the part's full size. The extra 2 counts the
            /// CRLF written after the data. Data must be set first, because its Length is read.
            /// Example: a 50-byte header and a 2,560,000-byte chunk give 2,560,052.
            /// </summary>
            public long GenerateHeaderFooterData(string boundary)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("--");
                sb.Append(boundary);
                sb.AppendLine();

                foreach (string key in _headers.AllKeys)
                {
                    sb.Append(key);
                    sb.Append(": ");
                    sb.AppendLine(_headers[key]);
                }
                sb.AppendLine();
                // Multipart lines end in CRLF; AppendLine gives only LF on Android.
                Header = System.Text.Encoding.UTF8.GetBytes(sb.ToString().Replace(Environment.NewLine, "\r\n"));
                return Header.Length + Data.Length + 2L;
            }

            public Stream Data { get; set; }
        }

        #endregion

        #region methods
        /// <summary>
        /// Throws for the six status codes listed; any other status, including success codes,
        /// returns without effect.
        /// </summary>
        private static void HandleStatus(int status)
        {
            switch (status)
            {
                case 401: throw new Exception("401: unauthorized");
                case 403: throw new Exception("403: forbidden");
                case 404: throw new Exception("404: page not found");
                case 500: throw new Exception("500: internal server error");
                case 502: throw new Exception("502: bad gateway");
                case 503: throw new Exception("503: service unavailable");
            }
        }

        /// <summary>
        /// Picks the job query value by media type and appends the ident when one is given.
        /// Example: AlbumImage with ident abc turns {uri} into {uri}?job=10&amp;ident=abc.
        /// AnimalProfileImage, MemberProfileImage, CHAT, EVENTREPORT and POI use job=9.
        /// </summary>
        private HttpWebRequest GetUploadRequest(string uri, ViewModels.MediaUploadViewModel.MediaTypes mediaType, string ident)
        {
            switch (mediaType)
            {
                case ViewModels.MediaUploadViewModel.MediaTypes.AnimalProfileImage:
                case ViewModels.MediaUploadViewModel.MediaTypes.MemberProfileImage:
                case ViewModels.MediaUploadViewModel.MediaTypes.CHAT:
                case ViewModels.MediaUploadViewModel.MediaTypes.EVENTREPORT:
                case ViewModels.MediaUploadViewModel.MediaTypes.POI:
                    uri = string.Format("{0}?job=9", uri);
                    break;
                case ViewModels.MediaUploadViewModel.MediaTypes.AlbumImage:
                    uri = string.Format("{0}?job=10", uri);

                    break;
            }

            if (!string.IsNullOrEmpty(ident))
            {
                uri = string.Format("{0}&ident={1}", uri, ident);
            }

            var request = (HttpWebRequest)WebRequest.Create(uri);

            request.KeepAlive = true;
            // Timeout is in milliseconds, so each request gets 5 seconds, and redirects are not
            // followed.
            request.Timeout = 5000;
            request.AllowAutoRedirect = false;

            return request;
        }

        private HttpWebRequest GetUploadRequest(string uri, ViewModels.MediaUploadViewModel.MediaTypes mediaType)
        {
            // An empty ident fails the IsNullOrEmpty check, so no ident parameter is added.
            return GetUploadRequest(uri, mediaType, string.Empty);
        }

        public async Task<List<Tuple<string, string>>> UploadFile(List<string> files, UploadHost host, MediaUploadViewModel.MediaTypes mediaType)
        {
            List<Tuple<string, string>> fileInfos = new List<Tuple<string, string>>();

            foreach (var file in files)
            {
                // The first chunk of each file uses this request; later chunks get a new request
                // that carries the ident from the previous reply, because an HttpWebRequest can be
                // sent only once.
                var request = GetUploadRequest(host.Uri, mediaType);

                List<MimePart> _mimeParts = new List<MimePart>();

                try
                {
                    using (FileStream fileStream = File.OpenRead(file))
                    {
                        // The buffer holds exactly one chunk; it is resized later so that the last
                        // read takes only the remaining bytes.
                        var bytes = new byte[2560000];

                        string result = string.Empty;

                        IdentJsonResult identResult = null;

                        // Example: a 6,000,000-byte file gives ceil(2.34) = 3 chunks.
                        var totalChunks = (int)Math.Ceiling(fileStream.Length / 2560000.0);
                        var currentChunk = 0;
                        var startIndex = 0;
                        var endIndex = 2560000;
                        int read;

                        while ((read = await fileStream.ReadAsync(bytes, 0, bytes.Length)) > 0)
                        {
                            var part = new MimePart();
                            part.Headers["Content-Disposition"] = string.Format("form-data; name=\"filedata\"; filename=\"{0}\"", Path.GetFileName(file));

                            // The stream wraps only the bytes actually read into the buffer.
                            part.Data = new MemoryStream(bytes, 0, read);

                            // Earlier parts are removed, so each request sends only the current
                            // chunk part.
                            _mimeParts.Clear();
                            _mimeParts.Add(part);

                            // Each chunk gets a new boundary, built from the current tick count in
                            // hex.
                            string formDataBoundary = "----------" + DateTime.Now.Ticks.ToString("x");
                            if (identResult != null)
                                request = GetUploadRequest(host.Uri, mediaType, identResult.Ident);

                            request.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
                            request.Method = "POST";
                            // The format places start, end and total in that order, giving bytes
                            // 0-2560000/6000000 for the first chunk of a 6,000,000-byte file.
                            request.Headers.Add("Content-Range", string.Format("bytes {2}-{1}/{0}", fileStream.Length, endIndex, startIndex));


                            long contentLength = 0;

                            // Besides summing sizes, this call fills each part's Header, which the
                            // write loop below needs.
                            foreach (MimePart mimePart in _mimeParts)
                            {
                                contentLength += mimePart.GenerateHeaderFooterData(formDataBoundary);
                            }

                            // Closing boundary, written after the last part.
                            byte[] _footer = System.Text.Encoding.UTF8.GetBytes(string.Format("--{0}--\r\n", formDataBoundary));

                            byte[] uploadBuffer = new byte[8192];

                            byte[] afterFile = System.Text.Encoding.UTF8.GetBytes("\r\n");

                            // The body holds, for each part, its header bytes, the chunk data
                            // copied in 8192-byte blocks and then a CRLF; the closing boundary
                            // follows all parts.
                            var stream = await request.GetRequestStreamAsync();
                            try
                            {
                                foreach (MimePart _part in _mimeParts)
                                {
                                    await stream.WriteAsync(_part.Header, 0, _part.Header.Length);

                                    int bytesRead = 0;
                                    while ((bytesRead = await _part.Data.ReadAsync(uploadBuffer, 0, uploadBuffer.Length)) > 0)
                                    {
                                        await stream.WriteAsync(uploadBuffer, 0, bytesRead);
                                    }
                                    await stream.WriteAsync(afterFile, 0, afterFile.Length);
                                }
                                await stream.WriteAsync(_footer, 0, _footer.Length);
                                stream.Close();
                            }
                            finally
                            {
                                if (stream != null)
                                    stream.Dispose();
                            }

                            using (var response = await request.GetResponseAsync())
                            {
                                stream = response.GetResponseStream();
                                try
                                {
                                    // The whole reply is buffered in memory and read as one string
                                    // for JSON parsing.
                                    using (var ms = new MemoryStream())
                                    {
                                        await stream.CopyToAsync(ms);
                                        ms.Position = 0;

                                        using (var sr = new StreamReader(ms))
                                        {
                                            sr.DiscardBufferedData();

                                            result = await sr.ReadToEndAsync();
                                        }
                                    }

                                }
                                finally
                                {
                                    if (stream != null)
                                        stream.Dispose();
                                }
                            }

                            // Each chunk's reply replaces the previous one; its Ident is used by
                            // the next chunk, and only the last reply is judged below.
                            identResult = JsonConvert.DeserializeObject<IdentJsonResult>(result);

                            // Worked example for 6,000,000 bytes: after chunk 0 the range becomes
                            // 2560000-5120000 with a full buffer, and after chunk 1 it becomes
                            // 5120000-6000000 with the buffer shrunk to 880,000 bytes. After chunk
                            // 2 this check fails and the next read returns 0, which ends the loop.
                            if (totalChunks > currentChunk + 1)
                            {
                                currentChunk++;
                                startIndex = currentChunk * 2560000;
                                endIndex = (int)(startIndex + 2560000 > fileStream.Length ? fileStream.Length : startIndex + 2560000);

                                var actualChunkSize = endIndex - startIndex;

                                bytes = new byte[actualChunkSize];

                                OnProcessing?.Invoke(this, new TypeEventArgs<bool>(false));

                                OnProgress?.Invoke(file, new ProgressEventArgs(true, currentChunk, totalChunks));

                            }
                        }

                        // A file that produced no result is skipped, and an ident already in the
                        // result list is skipped, so the same server file is never reported twice.
                        if (identResult == null || fileInfos.Any(f => f.Item1 == identResult.Ident))
                        {
                            continue;
                        }

                        // For these five types, any nonzero Error or an incomplete reply counts as
                        // an error.
                        if (mediaType == MediaUploadViewModel.MediaTypes.AnimalProfileImage || mediaType == MediaUploadViewModel.MediaTypes.MemberProfileImage || mediaType == MediaUploadViewModel.MediaTypes.CHAT || mediaType == MediaUploadViewModel.MediaTypes.POI || mediaType == MediaUploadViewModel.MediaTypes.EVENTREPORT)
                        {
                            if (identResult.Error != 0 || !identResult.Complete)
                            {
                                OnFileError?.Invoke(file, new TypeEventArgs<IdentJsonResult>(identResult));
                                continue;
                            }

                        }

                        // AlbumImage also accepts Error 202 and 101 besides 0, and for every type
                        // an incomplete reply counts as an error.
                        if ((mediaType == MediaUploadViewModel.MediaTypes.AlbumImage && identResult.Error != 0 && identResult.Error != 202 && identResult.Error != 101) || !identResult.Complete) //(XLUP_MEDIA_PROCESSING_STARTED_CODE - dummy file - album)
                        {
                            OnFileError?.Invoke(file, new TypeEventArgs<IdentJsonResult>(identResult));
                            continue;
                        }

                        // Only accepted files reach the result list, stored as (Ident, Mime).
                        fileInfos.Add(new Tuple<string, string>(identResult.Ident, identResult.Mime));

                        OnFileSuccess?.Invoke(file, new TypeEventArgs<IdentJsonResult>(identResult));
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the chunk streams are disposed, the local file is deleted and
                    // the exception is rethrown, so later files are skipped and OnFinished is not
                    // raised.
                    foreach (MimePart _part in _mimeParts)
                    {
                        if (_part.Data != null)
                        {
                            _part.Data.Dispose();
                        }
                    }

                    if (File.Exists(file))
                        File.Delete(file);

                    throw ex;
                }
            }

            OnFinished?.Invoke(this, new ResultEventArgs<Tuple<string, string>>(fileInfos));

            return fileInfos;
        }
        #endregion
    }
}
