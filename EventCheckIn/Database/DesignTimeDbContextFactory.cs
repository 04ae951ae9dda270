/*
 * Builds an ApplicationContext for Entity Framework Core design-time tooling, passing it a path
 * made from the user's Documents folder and a fixed name.
 */
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore.Design;
using System;
using System.IO;

namespace EventCheckIn.Database
{
    public class DesignTimeDbContextFactory : IDesignTimeDbContextFactory<ApplicationContext>
    {
        public ApplicationContext CreateDbContext(string[] args)
        {
            return new ApplicationContext(
                 Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CheckInDatabase1")
             );
        }
    }
}
