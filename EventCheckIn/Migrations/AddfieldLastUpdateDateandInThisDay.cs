/*
 * Adds two non-nullable columns through an Entity Framework Core migration: a long LastUpdateDate
 * on the AttendeeLists table and a bool InThisDay on the AttendeeListInfos table. Up adds them
 * with defaults of 0 and false, so rows already in those tables get a value. Down drops the same
 * two columns from the same tables. BuildTargetModel does not touch the database; it describes
 * every entity, key, index and relationship as they stand once Up has run, and EF Core tooling
 * reads it as the model this migration leads to. Up, Down and that description must agree, or the
 * recorded model drifts from the real tables.
 */
using System;
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// Binds the migration to ApplicationContext, so it is applied only for that context. The
    /// Migration attribute gives its ID. EF Core applies migrations in ID order, so the leading
    /// digits fix its place in the sequence. The ID is what the migrations history table records
    /// once applied, so it must not change afterwards.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20200306123702_Add field LastUpdateDate and InThisDay")]
    public class AddfieldLastUpdateDateandInThisDay : Migration
    {
        /// <summary>
        /// Runs when the database moves forward past this migration. The two AddColumn calls touch
        /// different tables and neither depends on the other, so their order does not matter.
        /// Because both columns are non-nullable, the defaultValue gives rows already present a
        /// value: an AttendeeLists table holding three rows ends up with LastUpdateDate 0 in each
        /// of them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Not nullable, as the model reads it into a long: attendee lists already stored get
            // 0, which asks the server for the whole list on the next refresh.
            migrationBuilder.AddColumn<long>(
                name: "LastUpdateDate",
                table: "AttendeeLists",
                nullable: false,
                defaultValue: 0L);

            // Existing AttendeeListInfos rows start with InThisDay false. A row reads true only
            // after the application writes it, since the database supplies no other value.
            migrationBuilder.AddColumn<bool>(
                name: "InThisDay",
                table: "AttendeeListInfos",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverses Up by dropping both columns. Any values written to them since Up ran are lost,
        /// and running Up again brings back 0 and false, not the old data.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Either drop could come first, because no index, key or relationship in the model
            // involves these two columns.
            migrationBuilder.DropColumn(
                name: "LastUpdateDate",
                table: "AttendeeLists");

            migrationBuilder.DropColumn(
                name: "InThisDay",
                table: "AttendeeListInfos");
        }

        /// <summary>
        /// Describes the model after this migration in two passes. The first covers entity types,
        /// each with its key, columns, indexes and table. The second covers the relationships
        /// between them. Entity types are named by full type-name strings rather than CLR types, so
        /// moving or renaming a model class leaves this description unchanged.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records the EF Core version this description was written against. It is metadata
            // only and shapes no column.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Adress rows are keyed by a long Id and every other column is an optional string. The
            // only entity that refers to Adress is User, through AdressId in the relationship
            // section.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Adress", b =>
                {
                    // With ValueGeneratedOnAdd on a long key, EF Core treats a new entity's 0 as
                    // unset and takes the Id the database assigns on insert.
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

            // AttendeeList is the parent of AttendeeListInfo. Besides its key it holds three
            // required long columns, one of them the LastUpdateDate that Up adds.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeList", b =>
                {
                    b.Property<long>("AttendeeListId")
                        .ValueGeneratedOnAdd();

                    // A non-nullable long, as Up creates the column.
                    b.Property<long>("LastUpdateDate");

                    // ServerTime and TotalPotentialCheckins are plain longs, so their columns are
                    // NOT NULL and a value never set reads 0.
                    b.Property<long>("ServerTime");

                    b.Property<long>("TotalPotentialCheckins");

                    b.HasKey("AttendeeListId");

                    b.ToTable("AttendeeLists");
                });

            // AttendeeListInfo has a string key and two foreign keys: the required AttendeeListId
            // and the optional QuestionAnswerMapId. It is in turn the parent of RegistrantCheckIns
            // and RelatedProductMaps.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    b.Property<string>("AttendeeListInfoId")
                        .ValueGeneratedOnAdd();

                    // Because AttendeeListId is a non-nullable long, every info must belong to an
                    // AttendeeList.
                    b.Property<long>("AttendeeListId");

                    b.Property<string>("BibNumber");

                    // The check-in and check-out timestamps are nullable longs, so each may be
                    // null on its own. The model places no ordering rule between start, end,
                    // check-in and check-out.
                    b.Property<long?>("CheckInDate");

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CheckOutDate");

                    b.Property<string>("CheckinStatusType");

                    b.Property<string>("DeviceId");

                    b.Property<string>("Email");

                    b.Property<string>("FirstName");

                    // InThisDay, the column that Up adds, is a non-nullable bool.
                    b.Property<bool>("InThisDay");

                    b.Property<bool>("IsCheckinSynchronized");

                    b.Property<string>("LastName");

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

                    // These indexes sit on the two foreign key columns used by the AttendeeList
                    // and QuestionMap links in the relationship section.
                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            // ProductCheckInSettings maps to a table named CheckInSettings, not one named after
            // the class, and it takes part in no relationship. ProductVariantIds is a single
            // string column, not a link to ProductVariants.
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

            // QuestionMap's string key is what AttendeeListInfo.QuestionAnswerMapId points at. The
            // link has no navigation back, so QuestionMap holds no collection of infos.
            // DateOfBirth is a string here, whereas User stores DateOfBirth as a nullable long.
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

            // RegistrantCheckIn hangs off AttendeeListInfo through an optional string key and is
            // itself the parent of SignedWaivers. It keeps both Base64 and URL columns for the
            // selfie and signature images, all optional strings.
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

            // SignedWaivers links to RegistrantCheckIn through RegistrantCheckInId. WaiverId and
            // WaiverVersionId are stored as bare numbers and are not declared as foreign keys to
            // Waivers, so the database enforces no match with a Waiver row.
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

            // RelatedProductMap sits between AttendeeListInfo and RelatedProductMapString: one
            // info may have many maps, and one map many strings.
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

            // The quantities (Quantity and FulfilledQuantity) are non-nullable longs, while
            // ProductId, VariantId, OrderLineId and RegistrationId are nullable. A row can
            // therefore carry quantities with no product or variant set.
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

            // Waiver is keyed by WaiverId and has required ProductId and WaiverVersionId columns.
            // No relationship is declared to or from it.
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

            // Event is the widest table. Apart from EventId and OrgId, every long column is
            // nullable, and Quantity and Unlimited are stored as strings. Its only relationship is
            // as the parent of ProductImage.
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

                    // OrgId is a plain column, not a foreign key to Orgs, so no Org deletion
                    // reaches Events.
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

            // ProductImage requires an EventId. Sequence is the only int column in the model, and
            // an unset value reads 0.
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

            // LocalCookie has a Guid key, which EF Core itself creates when an entity is added
            // without one, instead of asking the database. Expires is the only DateTime column in
            // the model; every other timestamp here is a long.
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

            // Org's key is OId. OrgId and UserId are plain required columns, and the Permission
            // and ProductAccess rows point at OId.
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

            // Permission and ProductAccess share the same shape: a Guid key, a Title, and an OId.
            // That OId refers to Org's key column OId, not to Org's OrgId.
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

            // ProductVariant takes part in no relationship, and its ProductId is a plain required
            // column.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Product.ProductVariant", b =>
                {
                    b.Property<long>("ProductVariantId")
                        .ValueGeneratedOnAdd();

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long>("ProductId");

                    b.HasKey("ProductVariantId");

                    b.ToTable("ProductVariants");
                });

            // The ProductAccess table is named in the singular, unlike the other tables in this
            // model.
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

            // User keeps DateOfBirth as a nullable long and links optionally to Adress through
            // AdressId.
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

            // Relationships come after all the entity types, so that both ends of each link are
            // already described when it is set up.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // A required link with Cascade: deleting an AttendeeList deletes its
                    // AttendeeListInfos in the database. Removing a list that has 200 infos
                    // removes all 200 rows.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // WithMany() takes no name, so QuestionMap has no navigation to the infos that
                    // use it. The string key makes the link optional, and no cascade is recorded
                    // for it.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    // An optional link, so a RegistrantCheckIn may exist with a null
                    // AttendeeListInfoId. No cascade is recorded here, unlike the AttendeeList
                    // link above.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    // The same optional, non-cascading pattern one level down, from SignedWaivers
                    // to RegistrantCheckIn.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    // RelatedProductMap hangs optionally off AttendeeListInfo, with no cascade
                    // recorded.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    // RelatedProductMapString hangs optionally off RelatedProductMap in the same
                    // way, which completes the info-to-map-to-string chain.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    // EventId is a required long and the link cascades, so deleting an Event
                    // removes its ProductImages.
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    // Cascade from Org: deleting an Org row deletes the Permissions whose OId
                    // matches it.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    // ProductAccess rows cascade with their Org in the same way. The collection on
                    // Org is named ProductAccessList rather than after the table.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    // An optional link with no navigation back from Adress. The AdressId index
                    // declared on User covers this key.
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
        }
    }
}
