using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    public partial class Add_Name_field_to_ProductVariants : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, as the model's Name is: variants stored before this step and variants
            // sent without a name keep null.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ProductVariants",
                nullable: true);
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
