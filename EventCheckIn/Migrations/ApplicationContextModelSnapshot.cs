/*
 * Describes the Entity Framework Core model that the migrations tooling compares against the
 * current `ApplicationContext` model to work out what the next migration must change. `BuildModel`
 * works in two passes. First it declares every entity by its string type name, with its columns,
 * key, indexes and table. Then it reopens some of those entities to wire up foreign-key
 * relationships between names declared in the first pass. Because entities are named by strings
 * rather than CLR types, the snapshot still builds after model classes are renamed or moved. A
 * rename then shows up as a difference in the next migration.
 */
using System;
using EventCheckIn.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace EventCheckIn.Migrations
{
    /// <summary>
    /// Ties this snapshot to `ApplicationContext`, so the tooling uses it only for migrations of
    /// that context and not for any other `DbContext` in the assembly.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    class ApplicationContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Builds the model the database is expected to have after the latest migration. Entity
        /// shapes come first and relationships after, because each `HasOne` below refers to
        /// entities and foreign-key properties that must already exist in the builder.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // No property here is marked required, so every string column is nullable and only
            // `Id` must be present. Users point at this table through the optional `AdressId`
            // wired at the end of the method.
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

                    // Fixes the table name. Raw SQL or later migrations must use `Adresses` even
                    // if the class or `DbSet` name changes.
                    b.ToTable("Adresses");
                });

            // `AttendeeListId` has no `ValueGeneratedOnAdd`, so the database never assigns it.
            // Callers must set the key themselves. Saving two lists with the same id fails the
            // primary-key constraint, and a list left at id 0 is stored under 0.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeList", b =>
                {
                    b.Property<long>("AttendeeListId");

                    b.Property<long>("LastUpdateDate");

                    b.Property<long>("ServerTime");

                    b.Property<long>("TotalPotentialCheckins");

                    // Keeps a property named `AttendeeListInfo` out of the mapping entirely: it
                    // gets no column and no relationship. The collection link to info rows is the
                    // separate `AttendeeListInfos` navigation configured at the end of the method.
                    b.Ignore("AttendeeListInfo");

                    b.HasKey("AttendeeListId");

                    b.ToTable("AttendeeLists");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // A string key marked `ValueGeneratedOnAdd` lets EF Core supply a value when
                    // an info row is inserted without one. Rows that arrive with a key keep it.
                    b.Property<string>("AttendeeListInfoId")
                        .ValueGeneratedOnAdd();

                    // Non-nullable, so every info row must belong to an existing `AttendeeList`.
                    // For example, an `AttendeeListId` of 5 with no list 5 in the table is
                    // rejected by the foreign key on save.
                    b.Property<long>("AttendeeListId");

                    b.Property<string>("BibNumber");

                    // The check-in dates are nullable longs and may be absent, while `OpenDate` is
                    // a plain long that is stored as 0 when never set.
                    b.Property<long?>("CheckInDate");

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CheckOutDate");

                    b.Property<string>("CheckinStatusType");

                    b.Property<long?>("CloseDate");

                    b.Property<string>("DeviceId");

                    b.Property<string>("Email");

                    b.Property<string>("FirstName");

                    // Bool columns are non-nullable, so an unset flag such as
                    // `IsCheckinSynchronized` is saved as false rather than null.
                    b.Property<bool>("InThisDay");

                    b.Property<bool>("IsCheckinSynchronized");

                    b.Property<string>("LastName");

                    b.Property<long>("OpenDate");

                    b.Property<string>("OrderNumber");

                    b.Property<long?>("ProductVariantId");

                    b.Property<string>("ProductVariantName");

                    // A nullable string, so the link to `QuestionMap` is optional and an attendee
                    // may have no answers row.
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

                    // These indexes back the foreign-key columns used by the relationships below,
                    // so lookups of info rows by list or by answer map do not scan the table.
                    b.HasIndex("AttendeeListId");

                    b.HasIndex("QuestionAnswerMapId");

                    b.ToTable("AttendeeListInfos");
                });

            // The CLR type name differs from its table: rows live in `CheckInSettings`.
            // `ProductId` is a plain nullable column here with no relationship declared to any
            // product entity.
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

                    // Several variant ids share one text column, so the database cannot index or
                    // constrain individual ids. Packing and parsing happen in code outside this
                    // mapping.
                    b.Property<string>("ProductVariantIds");

                    b.Property<bool>("ProductVariantsIsLocked");

                    b.Property<bool>("RegistrationDetails");

                    b.Property<bool>("RegistrationDetailsIsLocked");

                    b.Property<bool>("WaiverSign");

                    b.Property<bool>("WaiverSignIsLocked");

                    b.HasKey("Id");

                    b.ToTable("CheckInSettings");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.QuestionMap", b =>
                {
                    // Every answer, including `DateOfBirth`, is stored as free text. The database
                    // applies no date or format checks to these columns.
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

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    // One check-in record per row, hanging off an `AttendeeListInfo` through the
                    // optional string key at 198. `RegistrantId` is a plain column, not a
                    // relationship.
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

                    // Both the Base64 image bodies and their URLs have columns, so a row can carry
                    // either or both. Base64 text can make these rows far larger than the rest.
                    b.Property<string>("SelfieImageBase64");

                    b.Property<string>("SelfieImageUrl");

                    b.Property<string>("SignatureImageBase64");

                    b.Property<string>("SignatureImageUrl");

                    b.Property<string>("Uuid");

                    b.HasKey("RegistrantCheckInId");

                    b.HasIndex("AttendeeListInfoId");

                    b.ToTable("RegistrantCheckIns");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    b.Property<long?>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<long?>("DateSigned");

                    b.Property<string>("ErrorMessage");

                    // Optional link from each signed waiver to its check-in. `WaiverId` and
                    // `WaiverVersionId` are plain values with no foreign key to `Waivers`.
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

            // `String` is an ordinary text column and not a navigation. The child rows for a map
            // are reached through `RelatedProductMapStrings`, configured near the end of the
            // method.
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

                    // `Quantity` and `FulfilledQuantity` are non-nullable, so both default to 0
                    // when unset. The id columns around them are nullable.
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

            // No relationship is declared for `Waiver`. `ProductId` and `WaiverVersionId` are
            // required plain longs, and deleting a waiver does not touch `SignedWaivers` rows.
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

            // `EventId` is database-generated, and `ProductImages` cascade from it. `OrgId` is a
            // required plain long with no foreign key to `Orgs`.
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

                    // `Quantity` and `Unlimited` are text columns, so numeric or boolean meaning
                    // is up to the code reading them.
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

                    // The lock flag and its update time are independent columns. Nothing in the
                    // model forces the date to be set when the flag is true.
                    b.Property<bool>("CheckinManagerLock");

                    b.Property<long?>("CheckinManagerLockUpdateDate");

                    b.HasKey("EventId");

                    b.ToTable("Events");
                });

            // Each image must belong to an existing event through the required `EventId`, and
            // deleting that event deletes its images, as configured below.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("ErrorMessage");

                    b.Property<long>("EventId");

                    b.Property<string>("ImageUrl");

                    b.Property<string>("Name");

                    b.Property<long>("ProductId");

                    // The only `int` column in the model. Nothing here makes it unique per event.
                    b.Property<int>("Sequence");

                    b.HasKey("Id");

                    b.HasIndex("EventId");

                    b.ToTable("ProductImages");
                });

            // Unlike the numeric timestamps elsewhere, `Expires` is a `DateTime` column, and the
            // key is a `Guid` supplied on insert.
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

            // `OId` is the generated primary key. `OrgId` and `UserId` are ordinary required longs
            // with no unique index, so several rows may share the same `OrgId`.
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

            // Each permission must belong to an existing `Org` row through the required `OId`. It
            // is indexed for lookups and cascade-deleted with that org below.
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

            // `ProductId` is a required plain long with no relationship, so variants are not
            // removed when any product record is.
            modelBuilder.Entity("EventCheckIn.DAL.Models.Product.ProductVariant", b =>
                {
                    b.Property<long>("ProductVariantId")
                        .ValueGeneratedOnAdd();

                    b.Property<long?>("CheckInEndDate");

                    b.Property<long?>("CheckInStartDate");

                    b.Property<long?>("CloseDate");

                    b.Property<long>("OpenDate");

                    b.Property<long>("ProductId");

                    b.Property<string>("Name");

                    b.HasKey("ProductVariantId");

                    b.ToTable("ProductVariants");
                });

            // Same shape as `Permissions`: a required `OId` tying each row to one `Org`, removed
            // with it. The table name is singular.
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

                    // Nullable, so a user may have no address. Deleting an address that users
                    // still reference is handled by the optional-relationship rule below.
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

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", b =>
                {
                    // Required relationship with cascade delete: removing an `AttendeeList`
                    // removes its info rows in the database as well as in tracked entities.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeList", "AttendeeList")
                        .WithMany("AttendeeListInfos")
                        .HasForeignKey("AttendeeListId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // `WithMany()` names no collection, so `QuestionMap` has no way back to its
                    // attendees. No `OnDelete` is given, so EF Core's default for optional links
                    // applies: tracked dependents get a null key, and the database itself does not
                    // cascade.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.QuestionMap", "QuestionAnswerMap")
                        .WithMany()
                        .HasForeignKey("QuestionAnswerMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", b =>
                {
                    // Optional link with the default delete rule. If an info row still has
                    // check-ins that are not loaded, deleting it, including through the cascade at
                    // 609, is refused by a store that enforces foreign keys.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RegistrantCheckIns")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.Registrant.SignedWaivers", b =>
                {
                    // Optional link with the default delete rule. Deleting a check-in nulls
                    // `RegistrantCheckInId` only on signed waivers the context is tracking.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.Registrant.RegistrantCheckIn", "RegistrantCheckIn")
                        .WithMany("SignedWaivers")
                        .HasForeignKey("RegistrantCheckInId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", b =>
                {
                    // Optional link with the default delete rule, in parallel with the check-ins:
                    // related product maps are not removed along with their info row.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.AttendeeListInfo", "AttendeeListInfo")
                        .WithMany("RelatedProductMaps")
                        .HasForeignKey("AttendeeListInfoId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMapString", b =>
                {
                    // Completes the chain from info row to map to map strings. Both steps are
                    // optional and non-cascading, so deletes higher up need these children handled
                    // first.
                    b.HasOne("EventCheckIn.DAL.Models.Attendees.RelatedProduct.RelatedProductMap", "RelatedProductMap")
                        .WithMany("RelatedProductMapStrings")
                        .HasForeignKey("RelatedProductMapId");
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Events.ProductImage", b =>
                {
                    // Required cascade: deleting an `Event` row deletes every `ProductImage` whose
                    // `EventId` matches.
                    b.HasOne("EventCheckIn.DAL.Models.Events.Event", "Event")
                        .WithMany("ProductImages")
                        .HasForeignKey("EventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.Permission", b =>
                {
                    // Required cascade from `Org`: deleting an org row removes its permissions.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("Permissions")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.ProductAccess", b =>
                {
                    // Required cascade from `Org`: deleting an org row removes its product-access
                    // rows. The collection on `Org` is named `ProductAccessList`.
                    b.HasOne("EventCheckIn.DAL.Models.Org", "Org")
                        .WithMany("ProductAccessList")
                        .HasForeignKey("OId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("EventCheckIn.DAL.Models.User", b =>
                {
                    // `WithMany()` names no collection, so an `Adress` does not list its users.
                    // Several users may share one address row, and each keeps its own nullable
                    // `AdressId`.
                    b.HasOne("EventCheckIn.DAL.Models.Adress", "Adress")
                        .WithMany()
                        .HasForeignKey("AdressId");
                });
#pragma warning restore 612, 618
        }
    }
}
