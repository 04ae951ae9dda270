using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    public partial class Add_Name_field_to_ProductVariants : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing ProductVariants rows need a default value to
            // be filled in when it is added.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ProductVariants",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverses Up so a rollback leaves ProductVariants as it was before this step.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Name",
                table: "ProductVariants");
        }
    }
}
