/*
 * EF Core schema migration that renames the OId column to OrgOId in both the Permissions and
 * ProductAccess tables, keeping existing column data.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    public partial class RenameOrgsFields : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn(name: "OId", table: "Permissions", newName: "OrgOId");
            migrationBuilder.RenameColumn(name: "OId", table: "ProductAccess", newName: "OrgOId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down swaps name and newName from Up, so rolling back restores both tables' original
            // column names.
            migrationBuilder.RenameColumn(name: "OrgOId", table: "Permissions", newName: "OId");
            migrationBuilder.RenameColumn(name: "OrgOId", table: "ProductAccess", newName: "OId");
        }
    }
}
