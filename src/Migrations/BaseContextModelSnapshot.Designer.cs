using PriroLin.BaseApplication.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace PriroLin.BaseApplication.Migrations
{
    [DbContext(typeof(BaseContext))]
    internal class BaseContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.AuthorizeDataEntity", b =>
                {
                    b.Property<string>("AuthorizeDataId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AuthorizeConstraint");

                    b.Property<int?>("AuthorizeType");

                    b.Property<int>("Category");

                    b.Property<System.DateTime>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int>("IsRead");

                    b.Property<string>("ItemId");

                    b.Property<string>("ItemName");

                    b.Property<string>("ObjectId");

                    b.Property<string>("ResourceId");

                    b.Property<int?>("SortCode");

                    b.HasKey("AuthorizeDataId");

                    b.ToTable("Base_AuthorizeData");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.AuthorizeEntity", b =>
                {
                    b.Property<string>("AuthorizeId")
                        .ValueGeneratedOnAdd();

                    b.Property<int?>("Category");

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<string>("ItemId");

                    b.Property<int?>("ItemType");

                    b.Property<string>("ObjectId");

                    b.Property<int?>("SortCode");

                    b.HasKey("AuthorizeId");

                    b.ToTable("Base_Authorize");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.DataItemDetailEntity", b =>
                {
                    b.Property<string>("ItemDetailId")
                        .ValueGeneratedOnAdd();

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("Description");

                    b.Property<int?>("EnabledMark");

                    b.Property<int?>("IsDefault");

                    b.Property<string>("ItemCode");

                    b.Property<string>("ItemId");

                    b.Property<string>("ItemName");

                    b.Property<string>("ItemValue");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("ParentId");

                    b.Property<string>("QuickQuery");

                    b.Property<string>("SimpleSpelling");

                    b.Property<int?>("SortCode");

                    b.HasKey("ItemDetailId");

                    b.ToTable("Base_DataItemDetail");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.DataItemEntity", b =>
                {
                    b.Property<string>("ItemId")
                        .ValueGeneratedOnAdd();

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("Description");

                    b.Property<int?>("EnabledMark");

                    b.Property<int?>("IsNav");

                    b.Property<int?>("IsTree");

                    b.Property<string>("ItemCode");

                    b.Property<string>("ItemName");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("ParentId");

                    b.Property<int?>("SortCode");

                    b.HasKey("ItemId");

                    b.ToTable("Base_DataItem");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.ModuleButtonEntity", b =>
                {
                    b.Property<string>("ModuleButtonId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("ActionAddress");

                    b.Property<string>("EnCode");

                    b.Property<string>("FullName");

                    b.Property<string>("Icon");

                    b.Property<string>("ModuleId");

                    b.Property<string>("ParentId");

                    b.Property<int?>("SortCode");

                    b.HasKey("ModuleButtonId");

                    b.ToTable("Base_ModuleButton");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.ModuleEntity", b =>
                {
                    b.Property<string>("ModuleId")
                        .ValueGeneratedOnAdd();

                    b.Property<int?>("AllowDelete");

                    b.Property<int?>("AllowEdit");

                    b.Property<int?>("AllowExpand");

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("Description");

                    b.Property<string>("EnCode");

                    b.Property<int?>("EnabledMark");

                    b.Property<string>("FullName");

                    b.Property<string>("Icon");

                    b.Property<int?>("IsMenu");

                    b.Property<int?>("IsPublic");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("ParentId");

                    b.Property<int?>("SortCode");

                    b.Property<string>("Target");

                    b.Property<string>("UrlAddress");

                    b.HasKey("ModuleId");

                    b.ToTable("Base_Module");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.OrganizeEntity", b =>
                {
                    b.Property<string>("OrganizeId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Address");

                    b.Property<string>("BusinessScope");

                    b.Property<int?>("Category");

                    b.Property<string>("CityId");

                    b.Property<string>("CountyId");

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("Description");

                    b.Property<string>("Email");

                    b.Property<string>("EnCode");

                    b.Property<int?>("EnabledMark");

                    b.Property<string>("Fax");

                    b.Property<System.DateTime?>("FoundedTime");

                    b.Property<string>("FullName");

                    b.Property<string>("InnerPhone");

                    b.Property<int?>("Layer");

                    b.Property<string>("Manager");

                    b.Property<string>("ManagerId");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("Nature");

                    b.Property<string>("OuterPhone");

                    b.Property<string>("ParentId");

                    b.Property<string>("Postalcode");

                    b.Property<string>("ProvinceId");

                    b.Property<string>("ShortName");

                    b.Property<int?>("SortCode");

                    b.Property<string>("WebAddress");

                    b.HasKey("OrganizeId");

                    b.ToTable("Base_Organize");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.RoleEntity", b =>
                {
                    b.Property<string>("RoleId")
                        .ValueGeneratedOnAdd();

                    b.Property<int?>("Category");

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("Description");

                    b.Property<string>("EnCode");

                    b.Property<int?>("EnabledMark");

                    b.Property<string>("FullName");

                    b.Property<int?>("IsPublic");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("OrganizeId");

                    b.Property<System.DateTime?>("OverdueTime");

                    b.Property<int?>("SortCode");

                    b.HasKey("RoleId");

                    b.ToTable("Base_Role");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.UserEntity", b =>
                {
                    b.Property<string>("UserId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Account");

                    b.Property<System.DateTime?>("AllowEndTime");

                    b.Property<System.DateTime?>("AllowStartTime");

                    b.Property<string>("AnswerQuestion");

                    b.Property<System.DateTime?>("Birthday");

                    b.Property<int?>("CheckOnLine");

                    b.Property<System.DateTime?>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("DeleteMark");

                    b.Property<string>("DepartmentId");

                    b.Property<string>("Description");

                    b.Property<string>("DutyId");

                    b.Property<string>("DutyName");

                    b.Property<string>("Email");

                    b.Property<string>("EnCode");

                    b.Property<int?>("EnabledMark");

                    b.Property<System.DateTime?>("FirstVisit");

                    b.Property<int?>("Gender");

                    b.Property<string>("HeadIcon");

                    b.Property<System.DateTime?>("LastVisit");

                    b.Property<System.DateTime?>("LockEndDate");

                    b.Property<System.DateTime?>("LockStartDate");

                    b.Property<int?>("LogOnCount");

                    b.Property<string>("MSN");

                    b.Property<string>("Manager");

                    b.Property<string>("ManagerId");

                    b.Property<string>("Mobile");

                    b.Property<System.DateTime?>("ModifyDate");

                    b.Property<string>("ModifyUserId");

                    b.Property<string>("ModifyUserName");

                    b.Property<string>("NickName");

                    b.Property<string>("OICQ");

                    b.Property<int?>("OpenId");

                    b.Property<string>("OrganizeId");

                    b.Property<string>("Password");

                    b.Property<string>("PostId");

                    b.Property<string>("PostName");

                    b.Property<System.DateTime?>("PreviousVisit");

                    b.Property<string>("Question");

                    b.Property<string>("QuickQuery");

                    b.Property<string>("RealName");

                    b.Property<string>("RoleId");

                    b.Property<string>("Secretkey");

                    b.Property<int?>("SecurityLevel");

                    b.Property<string>("SimpleSpelling");

                    b.Property<int?>("SortCode");

                    b.Property<string>("Telephone");

                    b.Property<int?>("UserOnLine");

                    b.Property<string>("WeChat");

                    b.Property<string>("WorkGroupId");

                    b.HasKey("UserId");

                    b.ToTable("Base_User");
                });

            modelBuilder.Entity("PriroLin.BaseApplication.Entity.UserRelationEntity", b =>
                {
                    b.Property<string>("UserRelationId")
                        .ValueGeneratedOnAdd();

                    b.Property<int?>("Category");

                    b.Property<System.DateTime>("CreateDate");

                    b.Property<string>("CreateUserId");

                    b.Property<string>("CreateUserName");

                    b.Property<int?>("IsDefault");

                    b.Property<string>("ObjectId");

                    b.Property<int>("SortCode");

                    b.Property<string>("UserId");

                    b.HasKey("UserRelationId");

                    b.ToTable("Base_UserRelation");
                });
#pragma warning restore 612, 618
        }
    }
}
