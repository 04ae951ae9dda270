/*
 * Implements IDbPath on Android by keeping files in the app's personal documents folder and
 * loading an attendee list from a zipped JSON file bundled as an app asset. On the first call the
 * zip is copied out of the assets and extracted into that folder. The extracted output.txt is then
 * deserialized into an AttendeeListDto with Newtonsoft.Json. Each step is skipped when its file
 * already exists, so later calls only reread the extracted file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.Droid;
using EventCheckIn.Interfaces;
using Newtonsoft.Json;
using Application = Android.App.Application;
using Environment = System.Environment;

namespace EventCheckIn.Droid
{
    public class AndroidDbPath : IDbPath
    {
        public string GetDatabasePath(string fileName)
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), fileName);
        }

        public async Task<AttendeeListDto> GetAttendeeListJsonBackup()
        {
            string filename = "AttendeeListJson.zip";
            var zipPath = GetDatabasePath(filename);

            // Assets can only be opened as streams, so the archive is copied to a real file path
            // once, because ZipFile needs a path.
            if (!File.Exists(zipPath))
            {
                using (var readStream = Application.Context.Assets.Open(filename))
                using (FileStream writeStream = File.Open(zipPath, FileMode.Create))
                {
                    await readStream.CopyToAsync(writeStream);
                }
            }

            string unzippedPath = GetDatabasePath("output.txt");
            // The extracted output.txt marks that extraction already happened, so the archive is
            // not unpacked again.
            if (!File.Exists(unzippedPath))
            {
                System.IO.Compression.ZipFile.ExtractToDirectory(zipPath, Environment
                    .GetFolderPath(Environment.SpecialFolder
                        .MyDocuments));
            }

            // This relies on the archive holding output.txt at its root, because extraction writes
            // into the documents folder itself.
            using (FileStream file = File.Open(unzippedPath, FileMode.Open))
            using (StreamReader sr = new StreamReader(file))
            using (JsonTextReader reader = new JsonTextReader(sr))
            {
                JsonSerializer serializer = new JsonSerializer();
                return serializer.Deserialize<AttendeeListDto>(reader);
            }
        }
    }
}
