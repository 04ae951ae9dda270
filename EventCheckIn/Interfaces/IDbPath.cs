/*
 * One method maps a file name to a database path, and another asynchronously yields an
 * AttendeeListDto.
 */
using EventCheckIn.DAL.ViewModels.Attendees;
using System.Threading.Tasks;

namespace EventCheckIn.Interfaces
{
    public interface IDbPath
    {
        string GetDatabasePath(string fileName);
        Task<AttendeeListDto> GetAttendeeListJsonBackup();
    }
}
