/*
 * Schema migration that adds two required boolean flag columns to the Orgs table, with Down
 * dropping them again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    public partial class IsOnly : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing Orgs rows, which lets a non-nullable column be
            // added to a table that already has data.
            migrationBuilder.AddColumn<bool>(
                name: "IsOnlyDraftEvents",
                table: "Orgs",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsOnlyEndedEvents",
                table: "Orgs",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any flag values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "IsOnlyDraftEvents",
                table: "Orgs");

            migrationBuilder.DropColumn(
                name: "IsOnlyEndedEvents",
                table: "Orgs");
        }
    }
}
