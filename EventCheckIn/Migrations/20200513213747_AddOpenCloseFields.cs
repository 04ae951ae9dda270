/*
 * Adds open and close date columns to the ProductVariants and AttendeeListInfos tables, and
 * records the full entity model as it stands once that change is in place. Up adds four long
 * columns and Down drops the same four, so reverting restores the prior schema but discards
 * whatever values those columns held. BuildTargetModel issues no SQL. It rebuilds every entity,
 * key, index and relationship by string name, and EF Core exposes that as the migration's target
 * model. The two attributes bind the class to ApplicationContext and give the ID that EF Core
 * sorts by and writes to its history table once Up has run.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using EventCheckIn.Models;

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// The timestamp prefix of the Migration ID places this step among the context's other
    /// migrations, because EF Core orders migrations by ID. The DbContext attribute makes the
    /// tooling apply it only when migrating ApplicationContext.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20200513213747_AddOpenCloseFields")]
    public class AddOpenCloseFields : Migration
    {
        /// <summary>
        /// The four column additions don't depend on each other, and each touches exactly one
        /// column. Their order here has no effect on the result.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because CloseDate is nullable, every row already in ProductVariants gets NULL and
            // needs no default. A null therefore marks a row that has never been given a close
            // date.
            migrationBuilder.AddColumn<long>(
                name: "CloseDate",
                table: "ProductVariants",
                nullable: true);

            // A NOT NULL column can't be added to a table that already has rows unless those rows
            // get a value, so defaultValue fills each existing row with 0. Code that reads
            // OpenDate can't tell that backfilled 0 from a 0 stored on purpose.
            migrationBuilder.AddColumn<long>(
                name: "OpenDate",
                table: "ProductVariants",
                nullable: false,
                defaultValue: 0L);

            // This has the same shape as the ProductVariants CloseDate: it is nullable, so
            // existing AttendeeListInfos rows start as NULL.
            migrationBuilder.AddColumn<long>(
                name: "CloseDate",
                table: "AttendeeListInfos",
                nullable: true);

            // This has the same backfill as the ProductVariants OpenDate: every existing
            // AttendeeListInfos row gets 0 so the NOT NULL constraint holds.
            migrationBuilder.AddColumn<long>(
                name: "OpenDate",
                table: "AttendeeListInfos",
                nullable: false,
                defaultValue: 0L);
        }

        /// <summary>
        /// Down undoes exactly the four columns that Up created, leaving every other column and
        /// table alone. Running Up again afterwards gives each existing row 0 and NULL again, not
        /// the values it held before.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column deletes its data for every row, so any close dates stored on
            // product variants are lost when this is reverted.
            migrationBuilder.DropColumn(
                name: "CloseDate",
                table: "ProductVariants");

            migrationBuilder.DropColumn(
                name: "OpenDate",
                table: "ProductVariants");

            migrationBuilder.DropColumn(
                name: "CloseDate",
                table: "AttendeeListInfos");

            migrationBuilder.DropColumn(
                name: "OpenDate",
                table: "AttendeeListInfos");
        }

        /// <summary>
        /// The model described here must match the entity classes after this migration. If it
        /// drifts, EF Core's next migration diff will produce spurious or missing operations.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // This annotation records which EF Core tooling produced the snapshot and has no
            // effect on the database schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Configuring Id as ValueGeneratedOnAdd with a long type means the database assigns
            // the key on insert, so new rows are saved without one.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Adress", b =>
                {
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

            // AttendeeList is the principal for AttendeeListInfos through the cascade relationship
            // configured further down.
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

            // This entity's key is a string, unlike the long keys used by most other entities
            // here. The relationships below hang check-ins and related product maps off this key.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    b.Property<string>("AttendeeListInfoId")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("AttendeeListId");

                    b.Property<string>("BibNumber");

                    b.Property<long?>("CheckInDate");

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CheckOutDate");

                    b.Property<string>("CheckinStatusType");

                    // The snapshot's CloseDate is long? and its OpenDate is long, matching the
                    // nullable and non-nullable columns added in Up. Keeping them in step avoids a
                    // phantom AlterColumn in the next generated migration.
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

                    // Each foreign key column used below gets its own index, such as
                    // AttendeeListId and QuestionAnswerMapId here, which lets lookups from the
                    // principal side avoid a full table scan.
                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings.ProductCheckInSettings", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AppliesAllVariants");

                    b.Property<bool>("AssingingBibNumbers");

                    b.Property<bool>("AttendeeSelfie");

                    b.Property<string>("ErrorMessage");

                    b.Property<long?>("ProductId");

                    b.Property<string>("ProductVariantIds");

                    b.Property<bool>("RegistrationDetails");

                    b.Property<bool>("WaiverSign");

                    b.HasKey("Id");

                    b.ToTable("CheckInSettings");
                });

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

            // RegistrantCheckIn sits between AttendeeListInfo and SignedWaivers. Its string
            // foreign key is what links a check-in back to its attendee entry.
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

                    // The index on AttendeeListInfoId supports the AttendeeListInfo to
                    // RegistrantCheckIns navigation configured at the end of the model.
                    b.HasIndex("AttendeeListInfoId");

                    b.ToTable("RegistrantCheckIns");
                });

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

                    // This index backs the optional link from a signed waiver to the check-in it
                    // was recorded under.
                    b.HasIndex("RegistrantCheckInId");

                    b.ToTable("SignedWaivers");
                });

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

                    // RelatedProductMapStrings are children of RelatedProductMaps, which are
                    // themselves children of AttendeeListInfos. This forms a two-level chain below
                    // an attendee entry.
                    b.HasIndex("RelatedProductMapId");

                    b.ToTable("RelatedProductMapStrings");
                });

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

            // Rows keyed by Guid get their Id assigned at insert when none is set, because the key
            // is marked ValueGeneratedOnAdd.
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

            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("OId");

                    b.Property<string>("Title");

                    b.HasKey("Id");

                    // Permissions and ProductAccess both use OId as their foreign key, and it
                    // points at Org's OId key. It does not point at Org's separate OrgId property.
                    b.HasIndex("OId");

                    b.ToTable("Permissions");
                });

            // In the snapshot, ProductVariant's CloseDate and OpenDate mirror the first two
            // columns added in Up, with the same nullability.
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

            // This second Entity call for AttendeeListInfo only adds relationships. EF Core merges
            // it with the property configuration above because both calls use the same entity
            // name.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // AttendeeListId is a non-nullable long, so every AttendeeListInfo must belong
                    // to a list. With Cascade, deleting an AttendeeList also deletes all of its
                    // AttendeeListInfos.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // QuestionAnswerMapId is a string and so can be null, which makes the question
                    // map optional. The empty WithMany leaves QuestionMap without a
                    // back-navigation. Because no OnDelete is given, the convention default for an
                    // optional relationship applies instead of a cascade.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    // This relationship has no OnDelete, and its string key lets a check-in exist
                    // without an attendee entry. Deleting an AttendeeListInfo does not declare a
                    // cascade to its RegistrantCheckIns here.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    // SignedWaivers link to a RegistrantCheckIn through a nullable string key.
                    // Deleting a check-in therefore follows the optional-relationship default
                    // rather than a cascade.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    // RelatedProductMaps hang off AttendeeListInfo through the same kind of
                    // optional string key as the check-ins.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    // This completes the chain from AttendeeListInfo to RelatedProductMap to
                    // RelatedProductMapString. None of its links declares OnDelete.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    // EventId is a non-nullable long, so each ProductImage requires an Event. With
                    // Cascade, deleting an Event removes its images.
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    // The cascade from Org removes an org's Permissions when the org is deleted,
                    // because OId is required on Permission.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    // ProductAccess rows are cascade-deleted with their Org in the same way as
                    // Permissions, through the required OId key.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    // AdressId is long?, so a User may have no address. Several users can share
                    // one Adress row, and Adress keeps no navigation back to them.
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
#pragma warning restore 612, 618
        }
    }
}
