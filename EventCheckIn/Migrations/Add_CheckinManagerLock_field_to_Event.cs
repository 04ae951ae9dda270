/*
 * Adds a required boolean CheckinManagerLock column to the Events table, filling existing rows
 * with false, and removes it again when the migration is rolled back. Up and Down are exact
 * inverses, so applying and then reverting leaves the schema as it was, although the stored lock
 * values are lost. BuildTargetModel records the whole entity model as it stands once this column
 * exists. EF Core uses that model as this migration's target model, so it has to match the Event
 * entity and the project's model snapshot.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using EventCheckIn.Models;

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to ApplicationContext, so migration tooling only
    /// lists it for that context. The Migration attribute's id sets its place in the sequence,
    /// because migrations are applied in ascending id order.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20221012213747_Add_CheckinManagerLock_field_to_Event")]
    public class Add_CheckinManagerLock_field_to_Event : Migration
    {
        /// <summary>
        /// Runs when the database is migrated forward past this migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Declaring the column non-nullable with a default of false lets it be added to an
            // Events table that already holds rows: every existing event gets false. Without the
            // default, adding a NOT NULL column to a populated table could fail.
            migrationBuilder.AddColumn<bool>(
                name: "CheckinManagerLock",
                table: "Events",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Runs when the database is rolled back below this migration, undoing Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name and table must match Up exactly. Dropping the column discards every event's
            // lock value, and re-applying Up brings all events back as false.
            migrationBuilder.DropColumn(
                name: "CheckinManagerLock",
                table: "Events");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Records which EF Core tooling produced this model.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Each Entity block lists column names with their CLR types, the key, any indexes and
            // the table name. ValueGeneratedOnAdd on a key means EF Core does not expect the
            // caller to supply it on insert.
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

            // AttendeeList is the parent of AttendeeListInfo rows, through the relationship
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

            // AttendeeListInfo uses a string key. The two indexes declared below back its foreign
            // keys to AttendeeList and QuestionMap, which are set up in the relationship section.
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

                // Indexes AttendeeListId so that the cascade delete from AttendeeList and lookups
                // by list can find child rows.
                b.HasIndex("AttendeeListId");

                b.HasIndex("QuestionAnswerMapId");

                b.ToTable("AttendeeListInfos");
            });

            // The entity is mapped to the table CheckInSettings rather than to a table named after
            // the class, so raw SQL must use that table name.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings.ProductCheckInSettings", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd();

                b.Property<bool>("AppliesAllVariants");

                b.Property<bool>("AssingingBibNumbers");

                b.Property<bool>("AssingingBibNumbersIsLocked");

                b.Property<bool>("AttendeeSelfie");

                b.Property<string>("ErrorMessage");

                b.Property<long?>("ProductId");

                b.Property<string>("ProductVariantIds");

                b.Property<bool>("ProductVariantsIsLocked");

                b.Property<bool>("RegistrationDetails");

                b.Property<bool>("RegistrationDetailsIsLocked");

                b.Property<bool>("WaiverSign");

                b.Property<bool>("WaiverSignIsLocked");

                b.HasKey("Id");

                b.ToTable("CheckInSettings");
            });

            // QuestionMap is referenced only from AttendeeListInfo.QuestionAnswerMapId. It has no
            // navigation back to the infos (WithMany takes no argument below), so one map row can
            // be shared by many infos.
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

            // RegistrantCheckIn is a child of AttendeeListInfo through AttendeeListInfoId. It
            // keeps both Base64 and URL columns for its selfie and signature images.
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

                // Backs the optional foreign key to AttendeeListInfo configured below.
                b.HasIndex("AttendeeListInfoId");

                b.ToTable("RegistrantCheckIns");
            });

            // SignedWaivers hangs off RegistrantCheckIn through RegistrantCheckInId. WaiverId and
            // WaiverVersionId are plain columns with no relationship configured in this model, so
            // the database does not enforce them.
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

            // Sits between AttendeeListInfo and RelatedProductMapString, with a one-to-many link
            // on each side, as configured below.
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

            // Each row belongs to at most one RelatedProductMap through the nullable string
            // RelatedProductMapId, which is indexed below.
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

            // Waiver has no relationships in this model. ProductId and ProductVariantIds are
            // stored as plain values, not as foreign keys.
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

            // The Event block is the only one that differs from the previous migration's model,
            // because it now includes CheckinManagerLock.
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

                // The new column is a non-nullable bool here, matching the AddColumn call in Up.
                // If the entity property's type or nullability changes, a new migration is needed
                // so that this model, the snapshot and the schema stay in agreement.
                b.Property<bool>("CheckinManagerLock");

                b.HasKey("EventId");

                b.ToTable("Events");
            });

            // ProductImage is a child of Event. EventId is a required long and is indexed, and
            // deleting an event cascades to its images, as set below.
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

            // LocalCookie uses a Guid key. For Guid keys marked ValueGeneratedOnAdd, EF Core
            // generates the value on the client when the entity is added.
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

            // The key is OId, which is separate from the OrgId column. No unique index is declared
            // on OrgId, so several rows may share one OrgId, for example one per UserId.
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

            // Permission rows belong to one Org row through OId, which is the Org's key and not
            // its OrgId. OId is indexed for the cascade configured below.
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

            // ProductVariant has no relationships in this model, so ProductId is not enforced as a
            // foreign key.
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

            // ProductAccess has the same shape as Permission: a Guid key, a title, and an indexed
            // OId that points at an Org row.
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

            // User links to at most one address through the nullable AdressId. Because it is
            // nullable, that relationship is optional.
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

            // The relationship section runs after all entities are declared, because every HasOne
            // target has to be defined first. Cascade appears only where the foreign key is a
            // non-nullable long.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
            {
                // AttendeeListId is a required long, so each info must belong to a list. Deleting
                // an AttendeeList deletes all of its AttendeeListInfos.
                b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                    .WithMany("AttendeeListInfos")
                    .HasForeignKey("AttendeeListId")
                    .OnDelete(DeleteBehavior.Cascade);

                // QuestionAnswerMapId is a nullable string, so an info may have no map. No delete
                // behavior is set, so EF Core's default for an optional relationship applies.
                b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                    .WithMany()
                    .HasForeignKey("QuestionAnswerMapId");
            });

            // AttendeeListInfoId is nullable and no delete behavior is set, so deleting an info
            // does not cascade to its check-ins here.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                    .WithMany("RegistrantCheckIns")
                    .HasForeignKey("AttendeeListInfoId");
            });

            // Together with the links above, this forms the chain AttendeeList to AttendeeListInfo
            // to RegistrantCheckIn to SignedWaivers. Only the first link cascades, so removing a
            // list removes its infos but not the check-ins or waivers beneath them.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                    .WithMany("SignedWaivers")
                    .HasForeignKey("RegistrantCheckInId");
            });

            // A nullable link from RelatedProductMap back to its AttendeeListInfo, exposed as the
            // info's RelatedProductMaps collection.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                    .WithMany("RelatedProductMaps")
                    .HasForeignKey("AttendeeListInfoId");
            });

            // A nullable link from each RelatedProductMapString to its map, exposed as the map's
            // RelatedProductMapStrings collection. No cascade is set.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                    .WithMany("RelatedProductMapStrings")
                    .HasForeignKey("RelatedProductMapId");
            });

            // EventId is a required long, so deleting an Event also deletes its ProductImages.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                    .WithMany("ProductImages")
                    .HasForeignKey("EventId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // Deleting an Org row cascades to its Permissions. The match is on the Org's OId key,
            // so only rows attached to that particular Org row are removed.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                    .WithMany("Permissions")
                    .HasForeignKey("OId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // Deleting an Org row also cascades to its ProductAccess rows, through OId in the same
            // way as Permissions.
            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
            {
                b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                    .WithMany("ProductAccessList")
                    .HasForeignKey("OId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // This link runs one way from User to address, with no navigation back. AdressId is
            // nullable and no delete behavior is set, so a user may have no address.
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
