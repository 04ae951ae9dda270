/*
 * Adds four boolean lock flags to the CheckInSettings table, removes them again on rollback, and
 * describes the entity model as it stands once they exist. Up and Down mirror each other: Up adds
 * RegistrationDetailsIsLocked, AssingingBibNumbersIsLocked, WaiverSignIsLocked and
 * ProductVariantsIsLocked as non-null columns defaulting to false, and Down drops exactly those
 * four. BuildTargetModel does not touch the database. It uses ModelBuilder to rebuild every
 * entity, key, index and relationship that ApplicationContext maps after this step, including the
 * four new properties on ProductCheckInSettings. Entity Framework Core's migrations tooling finds
 * the class through its attributes and invokes these methods; nothing in the file calls them.
 */
using System;
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable 1591

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to ApplicationContext, so migration commands
    /// for that context pick it up. Entity Framework Core writes the Migration attribute's id to
    /// its migrations history table once Up succeeds, and uses that id to order this step among the
    /// context's other migrations.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20221007213747_Add_IsLocked_fields_to_ProductCheckInSettings")]
    public class Add_IsLocked_fields_to_ProductCheckInSettings : Migration
    {
        /// <summary>
        /// The four AddColumn calls do not depend on each other, so their order only sets the order
        /// of the emitted statements. Down removes the same names, so a column renamed here must
        /// also be renamed there and in the ProductCheckInSettings block of BuildTargetModel.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-null with a default of false, rows already in
            // CheckInSettings get false for the new flag, so every existing settings row starts
            // out unlocked.
            migrationBuilder.AddColumn<bool>(
                name: "RegistrationDetailsIsLocked",
                table: "CheckInSettings",
                nullable: false,
                defaultValue: false);

            // The column name must match the entity property AssingingBibNumbersIsLocked in
            // BuildTargetModel character for character, or the mapping will not find the column.
            migrationBuilder.AddColumn<bool>(
                name: "AssingingBibNumbersIsLocked",
                table: "CheckInSettings",
                nullable: false,
                defaultValue: false);

            // This lock flag sits beside the WaiverSign setting and is added with the same
            // non-null, false default as the other three.
            migrationBuilder.AddColumn<bool>(
                name: "WaiverSignIsLocked",
                table: "CheckInSettings",
                nullable: false,
                defaultValue: false);

            // This lock flag sits beside AppliesAllVariants and the ProductVariantIds string in
            // the entity, not beside a single boolean setting.
            migrationBuilder.AddColumn<bool>(
                name: "ProductVariantsIsLocked",
                table: "CheckInSettings",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverts Up by dropping the four columns. Any lock values stored in them are lost, and
        /// running Up again brings every row back as false rather than restoring the earlier
        /// values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each DropColumn names only one column and its table, so only the columns added in Up
            // are removed and the existing RegistrationDetails, AssingingBibNumbers and WaiverSign
            // columns keep their data.
            migrationBuilder.DropColumn(
                name: "RegistrationDetailsIsLocked",
                table: "CheckInSettings");

            migrationBuilder.DropColumn(
                name: "AssingingBibNumbersIsLocked",
                table: "CheckInSettings");

            migrationBuilder.DropColumn(
                name: "WaiverSignIsLocked",
                table: "CheckInSettings");

            migrationBuilder.DropColumn(
                name: "ProductVariantsIsLocked",
                table: "CheckInSettings");
        }

        /// <summary>
        /// Describes the whole mapped model as of this migration, not only the change. Entity
        /// Framework Core reads it as the target state of this step. It creates and alters no
        /// tables, so editing it changes only what the tooling believes the model to be.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records which Entity Framework Core version's conventions this model description
            // follows.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Entities are named by string rather than by CLR type, so this description does not
            // depend on the classes themselves. Each block lists properties, the key and the table
            // name; relationships follow in separate blocks after all entities are declared.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Adress", b =>
                {
                    // ValueGeneratedOnAdd on a key means the value is produced when the row is
                    // inserted, if the code creating the entity leaves it at its default. Every
                    // key in this model uses the same pattern.
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Addr1");

                    b.Property<string>("Addr2");

                    b.Property<string>("City");

                    b.Property<string>("CountryCode");

                    b.Property<string>("ErrorMessage");

                    b.Property<string>("PostalCode");

                    b.Property<string>("State");

                    b.HasKey("Id");

                    b.ToTable("Adresses");
                });

            // AttendeeList is the parent of AttendeeListInfo rows. Its timestamps and counts are
            // stored as non-null long integers, as are most date fields in this model.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeList", b =>
                {
                    b.Property<long>("AttendeeListId")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("LastUpdateDate");

                    b.Property<long>("ServerTime");

                    b.Property<long>("TotalPotentialCheckins");

                    b.HasKey("AttendeeListId");

                    b.ToTable("AttendeeLists");
                });

            // Each row holds one attendee entry, keyed by a string id. Optional dates and ids are
            // nullable longs, while OpenDate is a non-null long, so a row always stores an open
            // date value, 0 if the code never set it.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    b.Property<string>("AttendeeListInfoId")
                        .ValueGeneratedOnAdd();

                    // This foreign key to AttendeeList cannot be null, so the relationship
                    // declared further down is required; it is also configured to cascade on
                    // delete.
                    b.Property<long>("AttendeeListId");

                    b.Property<string>("BibNumber");

                    b.Property<long?>("CheckInDate");

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CheckOutDate");

                    b.Property<string>("CheckinStatusType");

                    b.Property<long?>("CloseDate");

                    b.Property<string>("DeviceId");

                    b.Property<string>("Email");

                    b.Property<string>("FirstName");

                    b.Property<bool>("InThisDay");

                    b.Property<bool>("IsCheckinSynchronized");

                    b.Property<string>("LastName");

                    b.Property<long>("OpenDate");

                    b.Property<string>("OrderNumber");

                    b.Property<long?>("ProductVariantId");

                    b.Property<string>("ProductVariantName");

                    b.Property<string>("QuestionAnswerMapId");

                    b.Property<long?>("RegistrantId");

                    b.Property<long?>("RegistrationId");

                    b.Property<string>("RegistrationNumber");

                    b.Property<string>("SelfieImageUrl");

                    b.Property<string>("SignatureImageUrl");

                    b.Property<string>("Status");

                    b.Property<string>("TeamName");

                    b.Property<string>("Uuid");

                    b.HasKey("AttendeeListInfoId");

                    // The foreign key columns get indexes that match the relationships declared
                    // after the entity blocks. Every HasIndex in this model sits on such a foreign
                    // key column.
                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            // ProductCheckInSettings is stored in CheckInSettings, the table Up alters.
            // RegistrationDetails, AssingingBibNumbers and WaiverSign each sit next to a matching
            // IsLocked flag, ProductVariantsIsLocked sits beside AppliesAllVariants and
            // ProductVariantIds, and AttendeeSelfie has no lock flag.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings.ProductCheckInSettings", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AppliesAllVariants");

                    b.Property<bool>("AssingingBibNumbers");

                    b.Property<bool>("AssingingBibNumbersIsLocked");

                    b.Property<bool>("AttendeeSelfie");

                    b.Property<string>("ErrorMessage");

                    // ProductId is nullable and no relationship is declared for it, so the
                    // database does not tie a settings row to any product row.
                    b.Property<long?>("ProductId");

                    // Variant ids are held in one string column rather than as rows of another
                    // table, so whatever format they take is decided by the code that reads and
                    // writes the entity.
                    b.Property<string>("ProductVariantIds");

                    b.Property<bool>("ProductVariantsIsLocked");

                    b.Property<bool>("RegistrationDetails");

                    b.Property<bool>("RegistrationDetailsIsLocked");

                    b.Property<bool>("WaiverSign");

                    b.Property<bool>("WaiverSignIsLocked");

                    b.HasKey("Id");

                    b.ToTable("CheckInSettings");
                });

            // QuestionMap has no foreign key of its own; AttendeeListInfo points at it through
            // QuestionAnswerMapId. Its address, birth date and phone fields are all plain strings.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.QuestionMap", b =>
                {
                    b.Property<string>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AddressLine1");

                    b.Property<string>("AddressLine2");

                    b.Property<string>("AddressLine3");

                    b.Property<string>("City");

                    b.Property<string>("Country");

                    b.Property<string>("DateOfBirth");

                    b.Property<string>("Gender");

                    b.Property<string>("Phone");

                    b.Property<string>("PostalCodeZip");

                    b.Property<string>("StateRegionProvince");

                    b.HasKey("Id");

                    b.ToTable("QuestionMaps");
                });

            // One check-in record, optionally attached to an AttendeeListInfo. The selfie and the
            // signature each have both a URL column and a Base64 string column, all nullable.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    b.Property<string>("RegistrantCheckInId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AttendeeListInfoId");

                    b.Property<string>("BibNumber");

                    b.Property<long?>("CheckinDate");

                    b.Property<bool>("CheckinEmailRequested");

                    b.Property<string>("CheckinStatus");

                    b.Property<long?>("CheckoutDate");

                    b.Property<string>("DeviceId");

                    b.Property<string>("ErrorMessage");

                    b.Property<long?>("RegistrantId");

                    b.Property<string>("SelfieImageBase64");

                    b.Property<string>("SelfieImageUrl");

                    b.Property<string>("SignatureImageBase64");

                    b.Property<string>("SignatureImageUrl");

                    b.Property<string>("Uuid");

                    b.HasKey("RegistrantCheckInId");

                    b.HasIndex("AttendeeListInfoId");

                    b.ToTable("RegistrantCheckIns");
                });

            // A signed waiver record, optionally linked to a RegistrantCheckIn. WaiverId and
            // WaiverVersionId are plain nullable longs, and no relationship to the Waivers table
            // is declared for them.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    b.Property<long?>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<long?>("DateSigned");

                    b.Property<string>("ErrorMessage");

                    b.Property<string>("RegistrantCheckInId");

                    b.Property<long?>("RegistrantId");

                    b.Property<string>("SignedDuring");

                    b.Property<string>("Uuid");

                    b.Property<long?>("WaiverId");

                    b.Property<bool>("WaiverSigned");

                    b.Property<long?>("WaiverVersionId");

                    b.HasKey("Id");

                    b.HasIndex("RegistrantCheckInId");

                    b.ToTable("SignedWaivers");
                });

            // RelatedProductMap is the middle link of a three-level chain, AttendeeListInfo to
            // RelatedProductMap to RelatedProductMapString, and every step uses an optional
            // foreign key.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    b.Property<string>("RelatedProductMapId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AttendeeListInfoId");

                    b.Property<string>("String");

                    b.HasKey("RelatedProductMapId");

                    b.HasIndex("AttendeeListInfoId");

                    b.ToTable("RelatedProductMaps");
                });

            // Quantity and FulfilledQuantity are non-null longs. OrderLineId, ProductId,
            // RegistrationId and VariantId are nullable and carry no declared relationships.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    b.Property<string>("RelatedProductMapStringId")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AttendeeItem");

                    b.Property<long>("FulfilledQuantity");

                    b.Property<string>("Locale");

                    b.Property<string>("Name");

                    b.Property<long?>("OrderLineId");

                    b.Property<long?>("ProductId");

                    b.Property<long>("Quantity");

                    b.Property<long?>("RegistrationId");

                    b.Property<string>("RelatedProductMapId");

                    b.Property<bool>("Required");

                    b.Property<string>("Value");

                    b.Property<long?>("VariantId");

                    b.HasKey("RelatedProductMapStringId");

                    b.HasIndex("RelatedProductMapId");

                    b.ToTable("RelatedProductMapStrings");
                });

            // ProductId and WaiverVersionId are required longs. AllVariants sits beside a
            // ProductVariantIds string, the same arrangement ProductCheckInSettings uses.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Waiver", b =>
                {
                    b.Property<long>("WaiverId")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AllVariants");

                    b.Property<string>("Content");

                    b.Property<string>("ErrorMessage");

                    b.Property<string>("Name");

                    b.Property<long>("ProductId");

                    b.Property<string>("ProductVariantIds");

                    b.Property<long>("WaiverVersionId");

                    b.HasKey("WaiverId");

                    b.ToTable("Waivers");
                });

            // Event keeps event, organisation and display data in one wide table. Quantity and
            // Unlimited are stored as strings rather than as numbers or booleans, while Deleted
            // and Live are non-null flags.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.Event", b =>
                {
                    b.Property<long>("EventId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AbsorptionType");

                    b.Property<long?>("BalanceDueDate");

                    b.Property<string>("CurrencyCode");

                    b.Property<bool>("CustomLocation");

                    b.Property<bool>("Deleted");

                    b.Property<string>("Description");

                    b.Property<long?>("EndDate");

                    b.Property<string>("ErrorMessage");

                    b.Property<bool>("EventBackgroundBlur");

                    b.Property<string>("EventBackgroundUrl");

                    b.Property<string>("EventCategory1");

                    b.Property<string>("EventCategory2");

                    b.Property<string>("EventCategory3");

                    b.Property<string>("EventCategoryOtherDesc1");

                    b.Property<string>("EventCategoryOtherDesc2");

                    b.Property<string>("EventCategoryOtherDesc3");

                    b.Property<string>("EventLogoUrl");

                    b.Property<string>("EventType");

                    b.Property<string>("EventTypeOtherDesc");

                    b.Property<string>("ExternalRegistrationUrl");

                    b.Property<string>("FacebookLink");

                    b.Property<bool>("ImagesEnabled");

                    b.Property<string>("InstagramLink");

                    b.Property<bool>("IsUploadData");

                    b.Property<bool>("Live");

                    b.Property<string>("Locale");

                    b.Property<string>("Location");

                    b.Property<string>("Name");

                    b.Property<long>("OrgId");

                    b.Property<string>("OrgName");

                    b.Property<long?>("OrgPaymentConnectId");

                    b.Property<string>("OrgPrimaryEmail");

                    b.Property<long?>("OrgRemitAccountId");

                    b.Property<long?>("ProductId");

                    b.Property<string>("Quantity");

                    b.Property<string>("RecaptchaResponseToken");

                    b.Property<bool>("Searchable");

                    b.Property<bool>("ShowMap");

                    b.Property<long?>("StartDate");

                    b.Property<string>("TimeZone");

                    b.Property<string>("TimeZoneCode");

                    b.Property<string>("TwitterLink");

                    b.Property<string>("Type");

                    b.Property<string>("Unlimited");

                    b.Property<string>("Url");

                    b.HasKey("EventId");

                    b.ToTable("Events");
                });

            // ProductImage requires an EventId. Sequence is the only int column in the model.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("ErrorMessage");

                    b.Property<long>("EventId");

                    b.Property<string>("ImageUrl");

                    b.Property<string>("Name");

                    b.Property<long>("ProductId");

                    b.Property<int>("Sequence");

                    b.HasKey("Id");

                    b.HasIndex("EventId");

                    b.ToTable("ProductImages");
                });

            // LocalCookie has a Guid key, and Expires is the only DateTime column in the model;
            // every other date is a long or a string.
            modelBuilder.Entity("EventCheckIn.DAL.Models.LocalCookie", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<DateTime>("Expires");

                    b.Property<string>("Name");

                    b.Property<string>("Value");

                    b.HasKey("Id");

                    b.ToTable("LocalCookies");
                });

            // Org has two id columns. OId is the primary key that Permission and ProductAccess
            // reference, while OrgId is a separate required long with no relationship; UserId is
            // likewise a plain long.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Org", b =>
                {
                    b.Property<long>("OId")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AllProducts");

                    b.Property<string>("Email");

                    b.Property<string>("ErrorMessage");

                    b.Property<bool>("Favorite");

                    b.Property<bool>("IsOnlyDraftEvents");

                    b.Property<bool>("IsOnlyEndedEvents");

                    b.Property<string>("Name");

                    b.Property<long>("OrgId");

                    b.Property<string>("RoleType");

                    b.Property<long>("UserId");

                    b.HasKey("OId");

                    b.ToTable("Orgs");
                });

            // Permission rows have Guid keys and hang off an Org through the OId column.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("OId");

                    b.Property<string>("Title");

                    b.HasKey("Id");

                    b.HasIndex("OId");

                    b.ToTable("Permissions");
                });

            // ProductVariant has a required ProductId but no declared relationship. Its open,
            // close and check-in window date fields also appear on AttendeeListInfo.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Product.ProductVariant", b =>
                {
                    b.Property<long>("ProductVariantId")
                        .ValueGeneratedOnAdd();

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CloseDate");

                    b.Property<long>("OpenDate");

                    b.Property<long>("ProductId");

                    b.HasKey("ProductVariantId");

                    b.ToTable("ProductVariants");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("OId");

                    b.Property<string>("Title");

                    b.HasKey("Id");

                    b.HasIndex("OId");

                    b.ToTable("ProductAccess");
                });

            // User optionally references an Adress through AdressId. The name Adress is used as it
            // stands throughout, including for the Adresses table.
            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("Active");

                    b.Property<long?>("AdressId");

                    b.Property<string>("AuthProvider");

                    b.Property<long?>("DateOfBirth");

                    b.Property<string>("DeviceName");

                    b.Property<string>("Email");

                    b.Property<string>("ErrorMessage");

                    b.Property<string>("FirstName");

                    b.Property<string>("Gender");

                    b.Property<bool>("IsFirstLaunch");

                    b.Property<string>("LastName");

                    b.Property<string>("Metadata");

                    b.Property<string>("PhoneNumber");

                    b.Property<string>("WalletId");

                    b.HasKey("Id");

                    b.HasIndex("AdressId");

                    b.ToTable("Users");
                });

            // Relationship blocks reopen entities already described above. Entity Framework Core
            // merges the configuration, so splitting keys and relationships this way still yields
            // one entity per type.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // Each AttendeeListInfo has a required link to its AttendeeList, which exposes
                    // the rows as its AttendeeListInfos collection. With Cascade, deleting an
                    // AttendeeList deletes all of its AttendeeListInfo rows.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Optional many-to-one link to QuestionMap, with no collection on the
                    // QuestionMap side. No delete behaviour is set, so Entity Framework Core's
                    // default for optional relationships applies.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            // AttendeeListInfoId is a nullable string, so a check-in can exist without an attendee
            // entry; no delete behaviour is declared.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            // Each SignedWaivers row optionally points at one RegistrantCheckIn, which exposes
            // these rows as its SignedWaivers collection.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            // This is a second collection on AttendeeListInfo, next to RegistrantCheckIns; like
            // that one it is optional and declares no delete behaviour.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            // Completes the chain: a RelatedProductMap reaches its string entries through its
            // RelatedProductMapStrings collection.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            // Required, cascading link: deleting an Event removes its ProductImages rows.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Permission.OId points at Org's primary key OId, not at Org.OrgId. Deleting an Org
            // cascades to its permissions.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Same shape as Permission: ProductAccess rows are exposed as Org.ProductAccessList
            // and are deleted along with their Org.
            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Optional reference with no inverse collection, so several users may share one Adress
            // row and Adress has no navigation back to them.
            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
#pragma warning restore 612, 618
        }
    }
}
