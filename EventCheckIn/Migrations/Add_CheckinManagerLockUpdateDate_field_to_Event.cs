/*
 * Adds the nullable CheckinManagerLockUpdateDate column to the Events table, and drops it again
 * when the migration is rolled back. Up and Down are the only methods that change the database.
 * BuildTargetModel changes nothing; it records the full entity model as it stands once Up has run.
 * That model covers every table, key, index and relationship of ApplicationContext. Entities and
 * relationships are named by string rather than by CLR type, so this record keeps describing the
 * schema even if the model classes are later renamed or changed.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// Binds the migration to ApplicationContext, so EF applies it only to that context's database.
    /// The Migration attribute supplies the ID that EF sorts migrations by and writes to its
    /// history table once Up succeeds; changing the ID makes EF treat this as a new, unapplied
    /// migration.
    /// </summary>
    [DbContext(typeof(Models.ApplicationContext))]
    [Migration("20221027213747_Add_CheckinManagerLockUpdateDate_field_to_Event")]
    public class Add_CheckinManagerLockUpdateDate_field_to_Event : Migration
    {
        /// <summary>
        /// Runs when the database is migrated forward past this migration. It contains one schema
        /// step and does no data copy or backfill.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in Events get NULL and no default value is
            // needed. Code reading this value must handle a missing date on any event saved before
            // this migration ran.
            migrationBuilder.AddColumn<long>(
                name: "CheckinManagerLockUpdateDate",
                table: "Events",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up when the database is migrated back to an earlier migration. Down must stay
        /// the exact inverse of Up, or moving forward again will fail or leave a different schema.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column throws away every value stored in it. Migrating down and then up
            // again leaves all events with NULL in CheckinManagerLockUpdateDate.
            migrationBuilder.DropColumn(
                name: "CheckinManagerLockUpdateDate",
                table: "Events");
        }

        /// <summary>
        /// Describes the whole model after this migration as metadata only. Editing it alters no
        /// table. A column change must go into Up and Down, or the database and this record will
        /// disagree.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records the EF Core tooling version that produced this model. It is an annotation
            // and has no effect on the schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Entity type and table are both spelled "Adress"/"Adresses". Other entries refer to
            // these spellings by string, so they must match exactly.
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

            // The key is flagged ValueGeneratedOnAdd, so the store assigns AttendeeListId on
            // insert. AttendeeListInfo rows point to it through a required foreign key declared
            // further down.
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

            // Unlike most entities, the key is a string, though it is still flagged
            // ValueGeneratedOnAdd. Dates in this entity are stored as long; the long? ones (for
            // example CheckInDate) may be NULL, while OpenDate always holds a value.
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

                    // Both indexes sit on the foreign key columns used by the relationships
                    // declared for this entity near the end of BuildTargetModel. They speed up
                    // lookups from AttendeeList and QuestionMap.
                    b.HasKey("AttendeeListInfoId");

                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            // The CLR type is ProductCheckInSettings, but the table is "CheckInSettings". Queries
            // against the database have to use the table name.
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

            // String-keyed map of answer fields. AttendeeListInfo refers to it through
            // QuestionAnswerMapId, with no navigation back to the list of infos.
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

            // Each check-in hangs off an AttendeeListInfo through the string AttendeeListInfoId.
            // Both base64 image text and image URLs are stored here, unlike AttendeeListInfo,
            // which keeps only the URLs.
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

            // The key property is declared long?. A primary key column still cannot hold NULL, so
            // every saved SignedWaivers row has an Id.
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

            // Parent of RelatedProductMapString. Each map belongs to at most one AttendeeListInfo,
            // and that link may be NULL.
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

            // Child rows of RelatedProductMap, linked by the string RelatedProductMapId. Quantity
            // and FulfilledQuantity are required longs, while the product, variant, order line and
            // registration IDs may be NULL.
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

            // WaiverId is store-generated. ProductId and WaiverVersionId are required, and variant
            // IDs are kept as a single string in ProductVariantIds instead of a separate table.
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

            // The Events table as it looks after Up. Of all the properties here, only
            // CheckinManagerLockUpdateDate is added by this migration; the others are listed as
            // model state only.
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

                    // Non-nullable flag, so every event row holds true or false.
                    b.Property<bool>("CheckinManagerLock");

                    // Matches the column Up adds: a nullable long. The model and the migration
                    // must agree on type and nullability, or the next migration generated will try
                    // to alter the column.
                    b.Property<long?>("CheckinManagerLockUpdateDate");

                    b.HasKey("EventId");

                    b.ToTable("Events");
                });

            // Each ProductImage requires an EventId. It is deleted along with its Event through
            // the cascade declared below.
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

            // Only entity here keyed by a Guid and using a DateTime for its date; the other dates
            // in this model are stored as long.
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

            // The key is OId, not OrgId. Permission and ProductAccess join on OId, so OrgId is
            // just a stored value and not a foreign key target.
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

            // OId is a non-nullable long, so each Permission must belong to an Org.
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

            // Holds the same date fields as AttendeeListInfo: OpenDate is required, while the
            // check-in and close dates may be NULL.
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

            // Mirrors Permission in shape and relationship, but maps to the table "ProductAccess".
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

            // AdressId is nullable, so a user may have no address. The index on it backs the
            // relationship to Adress declared below.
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

            // Relationships are declared apart from the property lists, and refer to entities and
            // navigations by string.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // Required relationship with cascade delete. Deleting an AttendeeList deletes
                    // its AttendeeListInfos, and through them the database would apply any further
                    // rules on their own children.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // No OnDelete and a nullable string foreign key make this optional. WithMany()
                    // has no argument because QuestionMap has no collection pointing back.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            // Optional link. A RegistrantCheckIn may exist with a NULL AttendeeListInfoId, because
            // no cascade is declared here.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            // SignedWaivers are reached from a check-in through its SignedWaivers collection. The
            // nullable foreign key keeps the link optional.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            // Optional link from AttendeeListInfo to its RelatedProductMaps. It is declared with
            // no OnDelete, unlike the cascading one from AttendeeList.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            // Second level of the related-product tree: AttendeeListInfo to RelatedProductMap to
            // RelatedProductMapString. Each level uses an optional string foreign key.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            // Cascade delete means removing an Event removes all of its ProductImages in the
            // database.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Cascades from Org through OId. Deleting an Org deletes its Permissions.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Same cascade as Permission. Deleting an Org also deletes its ProductAccess rows,
            // reached through the ProductAccessList navigation.
            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Optional link from a user to one Adress, with no collection on Adress. Several users
            // may share the same address row.
            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
        }
    }
}
