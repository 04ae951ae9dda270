/*
 * Builds the full SQLite schema for the check-in data in a single Entity Framework Core migration.
 * Up creates seventeen tables and ten indexes, Down drops the same seventeen tables, and
 * BuildTargetModel records the model those tables are meant to match. The migrator finds the class
 * through its DbContext and Migration attributes. It runs Up to move a database forward and Down
 * to move it back, so anything added to one method needs its counterpart in the other. Both
 * methods depend on order: Up creates a table only after every table its foreign keys point at,
 * and Down drops each table before the tables it points at. The deepest chain runs from
 * AttendeeLists through AttendeeListInfos to RegistrantCheckIns and SignedWaivers, and through
 * RelatedProductMaps to RelatedProductMapStrings.
 */
using System;
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    [DbContext(typeof(ApplicationContext))]
    [Migration("20200110000000_DeviceIdStringMigration")]
    public partial class DeviceIdStringMigration : Migration
    {
        /// <summary>
        /// The initial schema: every table and index of the target model below, created in an
        /// order that lets each foreign key find its principal table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adresses has no foreign keys of its own, and Users points at it, so it has to exist
            // before Users is created below. The Sqlite:Autoincrement annotation turns Id into an
            // INTEGER PRIMARY KEY AUTOINCREMENT column, so SQLite never hands out an id twice. For
            // example, with rows 1 to 5 present, deleting row 5 and inserting a new address gives
            // id 6, not 5.
            migrationBuilder.CreateTable(
                name: "Adresses",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Addr1 = table.Column<string>(nullable: true),
                    Addr2 = table.Column<string>(nullable: true),
                    City = table.Column<string>(nullable: true),
                    CountryCode = table.Column<string>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    PostalCode = table.Column<string>(nullable: true),
                    State = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Primary keys follow the PK_Table naming pattern. Down never refers to them
                    // by name, because dropping a table removes its key along with it.
                    table.PrimaryKey("PK_Adresses", x => x.Id);
                });

            // AttendeeLists is the principal for AttendeeListInfos and must exist before that
            // table. ServerTime and TotalPotentialCheckins are non-nullable integers, so an entity
            // that leaves them unset is stored with the long default 0 rather than NULL.
            migrationBuilder.CreateTable(
                name: "AttendeeLists",
                columns: table => new
                {
                    AttendeeListId = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ServerTime = table.Column<long>(nullable: false),
                    TotalPotentialCheckins = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // AttendeeListId is the key that AttendeeListInfos.AttendeeListId references
                    // with a cascading constraint further down.
                    table.PrimaryKey("PK_AttendeeLists", x => x.AttendeeListId);
                });

            // CheckInSettings holds the entity that BuildTargetModel calls ProductCheckInSettings,
            // so the class name and the table name differ. No foreign key links it to any other
            // table. ProductVariantIds is one nullable text column, so the schema cannot check the
            // ids stored inside it.
            migrationBuilder.CreateTable(
                name: "CheckInSettings",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AppliesAllVariants = table.Column<bool>(nullable: false),
                    AssingingBibNumbers = table.Column<bool>(nullable: false),
                    AttendeeSelfie = table.Column<bool>(nullable: false),
                    ErrorMessage = table.Column<string>(nullable: true),
                    ProductId = table.Column<long>(nullable: true),
                    ProductVariantIds = table.Column<string>(nullable: true),
                    RegistrationDetails = table.Column<bool>(nullable: false),
                    WaiverSign = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is an autoincrement integer like the other single-table keys, so the
                    // database supplies it on insert.
                    table.PrimaryKey("PK_CheckInSettings", x => x.Id);
                });

            // Events has no foreign keys of its own, so its place among the first tables is free.
            // StartDate, EndDate and BalanceDueDate are nullable integers, and the schema fixes no
            // unit or epoch for them, so code that reads them must agree with code that writes
            // them. OrgId is a required plain integer with no constraint, so nothing ties an event
            // to a row in Orgs.
            migrationBuilder.CreateTable(
                name: "Events",
                columns: table => new
                {
                    EventId = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AbsorptionType = table.Column<string>(nullable: true),
                    BalanceDueDate = table.Column<long>(nullable: true),
                    CurrencyCode = table.Column<string>(nullable: true),
                    CustomLocation = table.Column<bool>(nullable: false),
                    Deleted = table.Column<bool>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    EndDate = table.Column<long>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    EventBackgroundBlur = table.Column<bool>(nullable: false),
                    EventBackgroundUrl = table.Column<string>(nullable: true),
                    EventCategory1 = table.Column<string>(nullable: true),
                    EventCategory2 = table.Column<string>(nullable: true),
                    EventCategory3 = table.Column<string>(nullable: true),
                    EventCategoryOtherDesc1 = table.Column<string>(nullable: true),
                    EventCategoryOtherDesc2 = table.Column<string>(nullable: true),
                    EventCategoryOtherDesc3 = table.Column<string>(nullable: true),
                    EventLogoUrl = table.Column<string>(nullable: true),
                    EventType = table.Column<string>(nullable: true),
                    EventTypeOtherDesc = table.Column<string>(nullable: true),
                    ExternalRegistrationUrl = table.Column<string>(nullable: true),
                    FacebookLink = table.Column<string>(nullable: true),
                    ImagesEnabled = table.Column<bool>(nullable: false),
                    InstagramLink = table.Column<string>(nullable: true),
                    IsUploadData = table.Column<bool>(nullable: false),
                    Live = table.Column<bool>(nullable: false),
                    Locale = table.Column<string>(nullable: true),
                    Location = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    OrgId = table.Column<long>(nullable: false),
                    OrgName = table.Column<string>(nullable: true),
                    OrgPaymentConnectId = table.Column<long>(nullable: true),
                    OrgPrimaryEmail = table.Column<string>(nullable: true),
                    OrgRemitAccountId = table.Column<long>(nullable: true),
                    ProductId = table.Column<long>(nullable: true),
                    Quantity = table.Column<string>(nullable: true),
                    RecaptchaResponseToken = table.Column<string>(nullable: true),
                    Searchable = table.Column<bool>(nullable: false),
                    ShowMap = table.Column<bool>(nullable: false),
                    StartDate = table.Column<long>(nullable: true),
                    TimeZone = table.Column<string>(nullable: true),
                    TimeZoneCode = table.Column<string>(nullable: true),
                    TwitterLink = table.Column<string>(nullable: true),
                    Type = table.Column<string>(nullable: true),
                    Unlimited = table.Column<string>(nullable: true),
                    Url = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // EventId is the principal key for ProductImages.EventId, and that constraint
                    // cascades: deleting an event row removes its product images in the same
                    // statement.
                    table.PrimaryKey("PK_Events", x => x.EventId);
                });

            // LocalCookies is keyed by a Guid with no autoincrement, so SQLite produces no key
            // value. BuildTargetModel marks the key ValueGeneratedOnAdd, which lets EF Core create
            // a Guid on the client for new entities. EF Core's SQLite provider stores the Expires
            // DateTime as text.
            migrationBuilder.CreateTable(
                name: "LocalCookies",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    Expires = table.Column<DateTime>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Value = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The Guid key is stored in the column type that EF Core's SQLite provider
                    // uses for Guid values. The same key type appears in Permissions and
                    // ProductAccess.
                    table.PrimaryKey("PK_LocalCookies", x => x.Id);
                });

            // Orgs carries two integer identifiers. OId is the autoincrement primary key. OrgId is
            // a required plain column with no uniqueness constraint, so several rows may share one
            // OrgId. UserId is also a plain required integer, and no foreign key links it to
            // Users.
            migrationBuilder.CreateTable(
                name: "Orgs",
                columns: table => new
                {
                    OId = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AllProducts = table.Column<bool>(nullable: false),
                    Email = table.Column<string>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    Favorite = table.Column<bool>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    OrgId = table.Column<long>(nullable: false),
                    RoleType = table.Column<string>(nullable: true),
                    UserId = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // OId, not OrgId, is the key that Permissions and ProductAccess reference.
                    // Both constraints cascade, so deleting an org row also deletes its permission
                    // rows and product-access rows.
                    table.PrimaryKey("PK_Orgs", x => x.OId);
                });

            // QuestionMaps uses a text key with no autoincrement, so the database creates no value
            // and the key must be set before insert. Every answer column is nullable text,
            // DateOfBirth included. By contrast, Users.DateOfBirth is a nullable integer.
            migrationBuilder.CreateTable(
                name: "QuestionMaps",
                columns: table => new
                {
                    Id = table.Column<string>(nullable: false),
                    AddressLine1 = table.Column<string>(nullable: true),
                    AddressLine2 = table.Column<string>(nullable: true),
                    AddressLine3 = table.Column<string>(nullable: true),
                    City = table.Column<string>(nullable: true),
                    Country = table.Column<string>(nullable: true),
                    DateOfBirth = table.Column<string>(nullable: true),
                    Gender = table.Column<string>(nullable: true),
                    Phone = table.Column<string>(nullable: true),
                    PostalCodeZip = table.Column<string>(nullable: true),
                    StateRegionProvince = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Id is the principal key for AttendeeListInfos.QuestionAnswerMapId, which
                    // references it with Restrict.
                    table.PrimaryKey("PK_QuestionMaps", x => x.Id);
                });

            // Waivers has no foreign keys, and no constraint points at it. SignedWaivers.WaiverId
            // and WaiverVersionId are plain columns, so the database does not check that a signed
            // waiver names an existing waiver. ProductId and WaiverVersionId are required here, so
            // an entity that leaves them unset stores 0.
            migrationBuilder.CreateTable(
                name: "Waivers",
                columns: table => new
                {
                    WaiverId = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AllVariants = table.Column<bool>(nullable: false),
                    Content = table.Column<string>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    ProductId = table.Column<long>(nullable: false),
                    ProductVariantIds = table.Column<string>(nullable: true),
                    WaiverVersionId = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // WaiverId is an autoincrement key that no other table references through a
                    // constraint.
                    table.PrimaryKey("PK_Waivers", x => x.WaiverId);
                });

            // Users comes after Adresses because of its AdressId foreign key. AdressId is
            // nullable, so a user may have no address row at all. DateOfBirth is a nullable
            // integer whose unit the schema does not fix.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Active = table.Column<bool>(nullable: false),
                    AdressId = table.Column<long>(nullable: true),
                    AuthProvider = table.Column<string>(nullable: true),
                    DateOfBirth = table.Column<long>(nullable: true),
                    DeviceName = table.Column<string>(nullable: true),
                    Email = table.Column<string>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    FirstName = table.Column<string>(nullable: true),
                    Gender = table.Column<string>(nullable: true),
                    IsFirstLaunch = table.Column<bool>(nullable: false),
                    LastName = table.Column<string>(nullable: true),
                    Metadata = table.Column<string>(nullable: true),
                    PhoneNumber = table.Column<string>(nullable: true),
                    WalletId = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Id is an autoincrement integer. No other table references it through a
                    // constraint, including Orgs.UserId.
                    table.PrimaryKey("PK_Users", x => x.Id);
                    // Restrict means the database refuses to delete an Adresses row while any user
                    // still points at it. To remove the address, first delete that user or set its
                    // AdressId to NULL. The relationship in BuildTargetModel declares no inverse
                    // collection, so several users may share one address row.
                    table.ForeignKey(
                        name: "FK_Users_Adresses_AdressId",
                        column: x => x.AdressId,
                        principalTable: "Adresses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // ProductImages needs Events to exist first. EventId and ProductId are both required,
            // but only EventId is a foreign key, so ProductId is not checked against anything.
            // Sequence is the only 32-bit integer column in the schema; every other integer column
            // is a long.
            migrationBuilder.CreateTable(
                name: "ProductImages",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    EventId = table.Column<long>(nullable: false),
                    ImageUrl = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    ProductId = table.Column<long>(nullable: false),
                    Sequence = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is an autoincrement integer, like most other single-table keys in this
                    // schema.
                    table.PrimaryKey("PK_ProductImages", x => x.Id);
                    // The cascade runs in the database itself: deleting an Events row deletes
                    // every ProductImages row with that EventId. The relationship at the end of
                    // BuildTargetModel repeats this with DeleteBehavior.Cascade, so EF Core also
                    // removes tracked images.
                    table.ForeignKey(
                        name: "FK_ProductImages_Events_EventId",
                        column: x => x.EventId,
                        principalTable: "Events",
                        principalColumn: "EventId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Permissions and ProductAccess have the same shape: a Guid key, a required OId that
            // points at Orgs, and an optional Title. Both are created after Orgs so that their
            // foreign keys have a target.
            migrationBuilder.CreateTable(
                name: "Permissions",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    OId = table.Column<long>(nullable: false),
                    Title = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // As in LocalCookies, the Guid key has no database default, so the value comes
                    // from the client side.
                    table.PrimaryKey("PK_Permissions", x => x.Id);
                    // OId is non-nullable, so every permission row must belong to an org. While
                    // foreign keys are enforced, an insert whose OId is missing from Orgs.OId is
                    // refused.
                    table.ForeignKey(
                        name: "FK_Permissions_Orgs_OId",
                        column: x => x.OId,
                        principalTable: "Orgs",
                        principalColumn: "OId",
                        onDelete: ReferentialAction.Cascade);
                });

            // ProductAccess mirrors Permissions column for column. Its table name is singular, and
            // the Org entity names the matching collection ProductAccessList.
            migrationBuilder.CreateTable(
                name: "ProductAccess",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    OId = table.Column<long>(nullable: false),
                    Title = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Same key pattern as Permissions: a client-side Guid that the database never
                    // fills in.
                    table.PrimaryKey("PK_ProductAccess", x => x.Id);
                    // Like the Permissions constraint, this one cascades from Orgs, so deleting an
                    // org also removes its product-access rows.
                    table.ForeignKey(
                        name: "FK_ProductAccess_Orgs_OId",
                        column: x => x.OId,
                        principalTable: "Orgs",
                        principalColumn: "OId",
                        onDelete: ReferentialAction.Cascade);
                });

            // AttendeeListInfos is created only after both of its principals, AttendeeLists and
            // QuestionMaps. Its key is text with no autoincrement, so the value must be supplied
            // before insert. CheckInDate and CheckOutDate are nullable integers, so both can be
            // NULL for an attendee with no check-in. DeviceId is nullable text here and in
            // RegistrantCheckIns.
            migrationBuilder.CreateTable(
                name: "AttendeeListInfos",
                columns: table => new
                {
                    AttendeeListInfoId = table.Column<string>(nullable: false),
                    AttendeeListId = table.Column<long>(nullable: false),
                    BibNumber = table.Column<string>(nullable: true),
                    CheckInDate = table.Column<long>(nullable: true),
                    CheckOutDate = table.Column<long>(nullable: true),
                    CheckinStatusType = table.Column<string>(nullable: true),
                    DeviceId = table.Column<string>(nullable: true),
                    Email = table.Column<string>(nullable: true),
                    FirstName = table.Column<string>(nullable: true),
                    IsCheckinSynchronized = table.Column<bool>(nullable: false),
                    LastName = table.Column<string>(nullable: true),
                    OrderNumber = table.Column<string>(nullable: true),
                    ProductVariantId = table.Column<long>(nullable: true),
                    ProductVariantName = table.Column<string>(nullable: true),
                    QuestionAnswerMapId = table.Column<string>(nullable: true),
                    RegistrantId = table.Column<long>(nullable: true),
                    RegistrationId = table.Column<long>(nullable: true),
                    RegistrationNumber = table.Column<string>(nullable: true),
                    SelfieImageUrl = table.Column<string>(nullable: true),
                    SignatureImageUrl = table.Column<string>(nullable: true),
                    Status = table.Column<string>(nullable: true),
                    TeamName = table.Column<string>(nullable: true),
                    Uuid = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The text key AttendeeListInfoId is the principal for RegistrantCheckIns and
                    // RelatedProductMaps, and both reference it with Restrict.
                    table.PrimaryKey("PK_AttendeeListInfos", x => x.AttendeeListInfoId);
                    // Deleting an AttendeeLists row deletes its info rows, but the cascade stops
                    // there. RegistrantCheckIns and RelatedProductMaps point at those info rows
                    // with Restrict, so deleting a list is refused while any of its infos still
                    // has such child rows. Remove or unlink those children first.
                    table.ForeignKey(
                        name: "FK_AttendeeListInfos_AttendeeLists_AttendeeListId",
                        column: x => x.AttendeeListId,
                        principalTable: "AttendeeLists",
                        principalColumn: "AttendeeListId",
                        onDelete: ReferentialAction.Cascade);
                    // QuestionAnswerMapId is nullable text that matches QuestionMaps.Id. Restrict
                    // prevents deleting a question map while any info row points at it. There is
                    // no uniqueness, so many info rows may share one map.
                    table.ForeignKey(
                        name: "FK_AttendeeListInfos_QuestionMaps_QuestionAnswerMapId",
                        column: x => x.QuestionAnswerMapId,
                        principalTable: "QuestionMaps",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // RegistrantCheckIns depends on AttendeeListInfos. AttendeeListInfoId is nullable, so
            // a check-in row can exist without an info row. Apart from the key,
            // CheckinEmailRequested is the only required column. Every date, status, image and
            // device column may be NULL.
            migrationBuilder.CreateTable(
                name: "RegistrantCheckIns",
                columns: table => new
                {
                    RegistrantCheckInId = table.Column<string>(nullable: false),
                    AttendeeListInfoId = table.Column<string>(nullable: true),
                    BibNumber = table.Column<string>(nullable: true),
                    CheckinDate = table.Column<long>(nullable: true),
                    CheckinEmailRequested = table.Column<bool>(nullable: false),
                    CheckinStatus = table.Column<string>(nullable: true),
                    CheckoutDate = table.Column<long>(nullable: true),
                    DeviceId = table.Column<string>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    RegistrantId = table.Column<long>(nullable: true),
                    SelfieImageBase64 = table.Column<string>(nullable: true),
                    SelfieImageUrl = table.Column<string>(nullable: true),
                    SignatureImageBase64 = table.Column<string>(nullable: true),
                    SignatureImageUrl = table.Column<string>(nullable: true),
                    Uuid = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The key is text with no autoincrement. SignedWaivers.RegistrantCheckInId
                    // must hold exactly this value to link to the row.
                    table.PrimaryKey("PK_RegistrantCheckIns", x => x.RegistrantCheckInId);
                    // Restrict refuses to delete an info row while any check-in still references
                    // it. This constraint is also where the cascade from AttendeeLists stops.
                    table.ForeignKey(
                        name: "FK_RegistrantCheckIns_AttendeeListInfos_AttendeeListInfoId",
                        column: x => x.AttendeeListInfoId,
                        principalTable: "AttendeeListInfos",
                        principalColumn: "AttendeeListInfoId",
                        onDelete: ReferentialAction.Restrict);
                });

            // RelatedProductMaps links an info row to a group of RelatedProductMapStrings rows. It
            // holds nothing else except a nullable text column named String. Its text key, like
            // the other text keys, must be supplied before insert.
            migrationBuilder.CreateTable(
                name: "RelatedProductMaps",
                columns: table => new
                {
                    RelatedProductMapId = table.Column<string>(nullable: false),
                    AttendeeListInfoId = table.Column<string>(nullable: true),
                    String = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // RelatedProductMapId is the principal key that RelatedProductMapStrings
                    // references, also with Restrict.
                    table.PrimaryKey("PK_RelatedProductMaps", x => x.RelatedProductMapId);
                    // Restrict: an info row cannot be deleted while any related-product map still
                    // references it. Setting AttendeeListInfoId to NULL on the map releases it.
                    table.ForeignKey(
                        name: "FK_RelatedProductMaps_AttendeeListInfos_AttendeeListInfoId",
                        column: x => x.AttendeeListInfoId,
                        principalTable: "AttendeeListInfos",
                        principalColumn: "AttendeeListInfoId",
                        onDelete: ReferentialAction.Restrict);
                });

            // SignedWaivers comes after RegistrantCheckIns. Its own key is an autoincrement
            // integer, while the RegistrantCheckInId it points at is text. Apart from the key,
            // WaiverSigned is the only required column.
            migrationBuilder.CreateTable(
                name: "SignedWaivers",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateSigned = table.Column<long>(nullable: true),
                    ErrorMessage = table.Column<string>(nullable: true),
                    RegistrantCheckInId = table.Column<string>(nullable: true),
                    RegistrantId = table.Column<long>(nullable: true),
                    SignedDuring = table.Column<string>(nullable: true),
                    Uuid = table.Column<string>(nullable: true),
                    WaiverId = table.Column<long>(nullable: true),
                    WaiverSigned = table.Column<bool>(nullable: false),
                    WaiverVersionId = table.Column<long>(nullable: true)
                },
                constraints: table =>
                {
                    // Id is the one key in the attendee chain that the database generates. The
                    // other keys in that chain are caller-supplied text.
                    table.PrimaryKey("PK_SignedWaivers", x => x.Id);
                    // Restrict: a check-in row cannot be deleted while any signed waiver
                    // references it. Setting the waiver's RegistrantCheckInId to NULL releases it.
                    table.ForeignKey(
                        name: "FK_SignedWaivers_RegistrantCheckIns_RegistrantCheckInId",
                        column: x => x.RegistrantCheckInId,
                        principalTable: "RegistrantCheckIns",
                        principalColumn: "RegistrantCheckInId",
                        onDelete: ReferentialAction.Restrict);
                });

            // RelatedProductMapStrings is created last because its foreign key points at
            // RelatedProductMaps, the table created just before it. Quantity and FulfilledQuantity
            // are required integers. OrderLineId, ProductId, RegistrationId and VariantId are
            // nullable and carry no constraints.
            migrationBuilder.CreateTable(
                name: "RelatedProductMapStrings",
                columns: table => new
                {
                    RelatedProductMapStringId = table.Column<string>(nullable: false),
                    AttendeeItem = table.Column<bool>(nullable: false),
                    FulfilledQuantity = table.Column<long>(nullable: false),
                    Locale = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    OrderLineId = table.Column<long>(nullable: true),
                    ProductId = table.Column<long>(nullable: true),
                    Quantity = table.Column<long>(nullable: false),
                    RegistrationId = table.Column<long>(nullable: true),
                    RelatedProductMapId = table.Column<string>(nullable: true),
                    Required = table.Column<bool>(nullable: false),
                    Value = table.Column<string>(nullable: true),
                    VariantId = table.Column<long>(nullable: true)
                },
                constraints: table =>
                {
                    // The key is caller-supplied text, the same as in its parent table.
                    table.PrimaryKey("PK_RelatedProductMapStrings", x => x.RelatedProductMapStringId);
                    // Restrict: a map row cannot be deleted while any of these rows still
                    // reference it. This is the deepest level of the attendee chain.
                    table.ForeignKey(
                        name: "FK_RelatedProductMapStrings_RelatedProductMaps_RelatedProductMapId",
                        column: x => x.RelatedProductMapId,
                        principalTable: "RelatedProductMaps",
                        principalColumn: "RelatedProductMapId",
                        onDelete: ReferentialAction.Restrict);
                });

            // The indexes are created only once every table exists. Each one covers a foreign key
            // column, so finding a principal's dependents, and checking a delete on the principal
            // side, does not scan the whole dependent table. None of them is unique, so one
            // principal can have many dependents.
            migrationBuilder.CreateIndex(
                name: "IX_AttendeeListInfos_AttendeeListId",
                table: "AttendeeListInfos",
                column: "AttendeeListId");

            // The indexed column is nullable. Because the index is not unique, any number of info
            // rows can hold NULL here.
            migrationBuilder.CreateIndex(
                name: "IX_AttendeeListInfos_QuestionAnswerMapId",
                table: "AttendeeListInfos",
                column: "QuestionAnswerMapId");

            // This index speeds the cascade from Orgs to Permissions, which must find every row
            // with the deleted OId.
            migrationBuilder.CreateIndex(
                name: "IX_Permissions_OId",
                table: "Permissions",
                column: "OId");

            // This index serves the cascade from Orgs to ProductAccess in the same way.
            migrationBuilder.CreateIndex(
                name: "IX_ProductAccess_OId",
                table: "ProductAccess",
                column: "OId");

            // This index lets the cascade from Events find the matching product images.
            migrationBuilder.CreateIndex(
                name: "IX_ProductImages_EventId",
                table: "ProductImages",
                column: "EventId");

            // This index backs the Restrict check made when an info row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_RegistrantCheckIns_AttendeeListInfoId",
                table: "RegistrantCheckIns",
                column: "AttendeeListInfoId");

            // Same reason as above, for related-product maps that point at an info row.
            migrationBuilder.CreateIndex(
                name: "IX_RelatedProductMaps_AttendeeListInfoId",
                table: "RelatedProductMaps",
                column: "AttendeeListInfoId");

            // This index backs the Restrict check made when a related-product map is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_RelatedProductMapStrings_RelatedProductMapId",
                table: "RelatedProductMapStrings",
                column: "RelatedProductMapId");

            // This index backs the Restrict check made when a check-in row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_SignedWaivers_RegistrantCheckInId",
                table: "SignedWaivers",
                column: "RegistrantCheckInId");

            // This index backs the Restrict check on Adresses and the lookup from an address to
            // its users.
            migrationBuilder.CreateIndex(
                name: "IX_Users_AdressId",
                table: "Users",
                column: "AdressId");
        }

        /// <summary>
        /// Down removes everything Up created. It drops each dependent table before any table its
        /// foreign keys point at, so no drop runs while a constraint still refers to the table
        /// being dropped. Indexes are not dropped one by one, because SQLite drops a table's
        /// indexes together with the table.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // CheckInSettings and LocalCookies neither point at another table nor are pointed at,
            // so their place in this sequence is free.
            migrationBuilder.DropTable(
                name: "CheckInSettings");

            migrationBuilder.DropTable(
                name: "LocalCookies");

            // Permissions, and ProductAccess just below, are dropped before Orgs, which both
            // reference.
            migrationBuilder.DropTable(
                name: "Permissions");

            migrationBuilder.DropTable(
                name: "ProductAccess");

            // ProductImages is dropped before Events, its principal.
            migrationBuilder.DropTable(
                name: "ProductImages");

            // RelatedProductMapStrings and SignedWaivers sit at the ends of the attendee chain.
            // They go first, ahead of RelatedProductMaps and RegistrantCheckIns.
            migrationBuilder.DropTable(
                name: "RelatedProductMapStrings");

            migrationBuilder.DropTable(
                name: "SignedWaivers");

            // Users is dropped before Adresses, which it points at.
            migrationBuilder.DropTable(
                name: "Users");

            // Waivers has no foreign keys in either direction, so it could be dropped at any
            // point.
            migrationBuilder.DropTable(
                name: "Waivers");

            // Orgs can be dropped now that both of its dependents are gone.
            migrationBuilder.DropTable(
                name: "Orgs");

            // Events can be dropped now that ProductImages has been dropped.
            migrationBuilder.DropTable(
                name: "Events");

            // RelatedProductMaps and RegistrantCheckIns must be gone before AttendeeListInfos,
            // which both of them reference.
            migrationBuilder.DropTable(
                name: "RelatedProductMaps");

            migrationBuilder.DropTable(
                name: "RegistrantCheckIns");

            // Adresses is safe to drop here because Users was dropped earlier.
            migrationBuilder.DropTable(
                name: "Adresses");

            // AttendeeListInfos is dropped before its two principals, AttendeeLists and
            // QuestionMaps, which end the sequence.
            migrationBuilder.DropTable(
                name: "AttendeeListInfos");

            migrationBuilder.DropTable(
                name: "AttendeeLists");

            migrationBuilder.DropTable(
                name: "QuestionMaps");
        }

        /// <summary>
        /// Describes the model as it stands once Up has run. EF Core reads this through the
        /// migration's TargetModel, not from the current classes. Entities are named by full
        /// type-name strings, so renaming or moving a model class later leaves this description
        /// unchanged. The first set of Entity blocks declares properties, keys, indexes and table
        /// names. The second set, starting from the second AttendeeListInfo entry, adds the
        /// relationships.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // ValueGeneratedOnAdd on a long key matches the autoincrement column in Up. EF Core
            // leaves the key to SQLite on insert and reads the new value back afterwards.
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

            // No navigation appears here. The AttendeeListInfos collection on this entity is named
            // later, in the relationship section.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeList", b =>
                {
                    b.Property<long>("AttendeeListId")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("ServerTime");

                    b.Property<long>("TotalPotentialCheckins");

                    b.HasKey("AttendeeListId");

                    b.ToTable("AttendeeLists");
                });

            // The nullable long properties here correspond to the nullable integer columns in Up,
            // and the plain long and bool properties to the required ones. The two HasIndex calls
            // match IX_AttendeeListInfos_AttendeeListId and
            // IX_AttendeeListInfos_QuestionAnswerMapId, so a change to either side needs the same
            // change on the other.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    b.Property<string>("AttendeeListInfoId")
                        .ValueGeneratedOnAdd();

                    b.Property<long>("AttendeeListId");

                    b.Property<string>("BibNumber");

                    b.Property<long?>("CheckInDate");

                    b.Property<long?>("CheckOutDate");

                    b.Property<string>("CheckinStatusType");

                    b.Property<string>("DeviceId");

                    b.Property<string>("Email");

                    b.Property<string>("FirstName");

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

                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            // ToTable maps the entity ProductCheckInSettings onto the table CheckInSettings. This
            // is the one place that connects those two names.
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

            // QuestionMap declares no index or navigation of its own. AttendeeListInfo points at
            // it through QuestionAnswerMap, with no inverse collection.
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

            // The single HasIndex covers the foreign key column AttendeeListInfoId, which is
            // declared as a string with no required flag, so it is optional.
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

            // WaiverId and WaiverVersionId are plain nullable properties. The relationship section
            // declares no link from them to Waiver, which matches the missing constraint in Up.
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

            // Besides its key, the entity holds only the optional link to AttendeeListInfo and the
            // String property.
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

            // Quantity and FulfilledQuantity are non-nullable longs, matching the required
            // columns. The other numeric properties are nullable.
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

            // Waiver has no index, because no relationship in this model points at it or starts
            // from it.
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

            // Event lists no index. Its only relationship is the ProductImages collection added
            // later, and that index is declared on ProductImage.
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

            // The HasIndex on EventId matches IX_ProductImages_EventId in Up.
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

            // ValueGeneratedOnAdd on a Guid key lets EF Core create the value on the client,
            // because the column has no database default.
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

            // OId is the key that Permission and ProductAccess point at. OrgId is only an ordinary
            // required property.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Org", b =>
                {
                    b.Property<long>("OId")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AllProducts");

                    b.Property<string>("Email");

                    b.Property<string>("ErrorMessage");

                    b.Property<bool>("Favorite");

                    b.Property<string>("Name");

                    b.Property<long>("OrgId");

                    b.Property<string>("RoleType");

                    b.Property<long>("UserId");

                    b.HasKey("OId");

                    b.ToTable("Orgs");
                });

            // OId is a non-nullable long, which makes the relationship to Org required. That is
            // why the cascade below applies.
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

            // Same shape as Permission. Both point at Org through OId with a required
            // relationship.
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

            // AdressId is a nullable long, so the link to Adress declared later is optional.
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

            // From here on, each block adds only relationships to an entity already declared
            // above.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // A required relationship with DeleteBehavior.Cascade. It matches the
                    // cascading constraint in Up and gives AttendeeList its AttendeeListInfos
                    // collection.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // WithMany() with no argument gives QuestionMap no collection. No OnDelete is
                    // set, so EF Core's default for optional relationships applies: tracked
                    // dependents have their key set to null, while the database side stays
                    // Restrict as in Up.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    // The relationship is optional because AttendeeListInfoId is a nullable
                    // string. It gives AttendeeListInfo its RegistrantCheckIns collection under
                    // the same default delete behaviour.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    // This relationship gives RegistrantCheckIn its SignedWaivers collection. It
                    // is optional, so EF Core clears RegistrantCheckInId on tracked waivers
                    // instead of deleting them.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    // This relationship gives AttendeeListInfo its RelatedProductMaps collection.
                    // It is optional, so the Restrict constraint in Up governs untracked rows.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    // This relationship gives RelatedProductMap its RelatedProductMapStrings
                    // collection. It is the last level of the attendee chain.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    // A required relationship whose DeleteBehavior.Cascade matches the cascading
                    // constraint on ProductImages in Up.
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    // A required relationship from Permission to Org, cascading on delete and
                    // exposed on Org as Permissions.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    // The same shape as Permission, exposed on Org as ProductAccessList rather
                    // than under the table name.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    // WithMany() gives Adress no collection of users. The relationship is optional
                    // through the nullable AdressId, so the database keeps the Restrict constraint
                    // from Up.
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
#pragma warning restore 612, 618
        }
    }
}
