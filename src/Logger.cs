/*
 * Writes timestamped lines to one log file, which each new instance starts empty. The constructor
 * ensures the folder exists and removes any old file; each write opens, appends and closes the
 * file.
 */
using System;
using System.Threading.Tasks;
using System.IO;

namespace UniteAudioCameraHubModule
{
    public class Logger {
        private readonly string _path;

        public Logger(string path) {
            var directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }

            if (File.Exists(path)) {
                File.Delete(path);
            }

            _path = path;
        }

        public async Task WriteToLogAsync(string message) {
            // AppendText creates the file when it is missing, which the first write after
            // construction relies on.
            using (StreamWriter file = File.AppendText(_path)) {
                // Each line is prefixed with the local short date and time.
                await file.WriteLineAsync(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + ": " + message);
            }
        }
    }
}
