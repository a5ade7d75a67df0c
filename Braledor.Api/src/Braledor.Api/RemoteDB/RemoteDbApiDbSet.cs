/*
 * Exposes a Firebird database through an Entity Framework 6 context, and also maps raw Firebird
 * query rows into the same model objects by hand. The constructor borrows a caller's FbConnection
 * without taking ownership of it. OnModelCreating registers one type configuration per model type
 * and removes a few properties from the EF model. Each reader mapper comes as a pair: a list
 * method drives FbDataReader.Read() to the end, and a single-row method reads the current row by
 * column name, logs any failure and returns null in place of the object. The analysis mapper
 * expects one wide row whose column names carry the per-table prefixes collected in
 * analysis_real_table, and fuSleep supplies a blocking delay.
 */
using System;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;

using Orm = Braledor.Api.Model;
using System.Collections.Generic;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// DbConfigurationType makes EF6 use FbDbConfiguration, the Firebird provider's code-based
    /// configuration, when this context is first touched. EF6 allows only one DbConfiguration type
    /// per AppDomain, so another context in the same process that names a different configuration
    /// type conflicts with this one at first use.
    /// </summary>
    [DbConfigurationType(typeof(EntityFramework.Firebird.FbDbConfiguration))]
    public class RemoteDbApiDbSet : DbContext
    {
        /// <summary>
        /// Backing store for the context-wide IsKgLb text, set by the constructor's TmpIsKgLb
        /// argument or through the setter. The reader mappers take their IsKgLb values from each
        /// row's own column, never from this field, so changing it does not alter what they return.
        /// </summary>
        private String _IsKgLb;
        /// <summary>
        /// Plain read/write wrapper around _IsKgLb. The value is a string here, and Member.IsKgLb
        /// (from amem_IsKgLb) is also text, but Machine.IsKgLb (from amac_IsKgLb) is an Int32, so
        /// code moving a value between these needs an explicit conversion.
        /// </summary>
        public String IsKgLb
        {
            get { return _IsKgLb; }
            set { _IsKgLb = value; }
        }

        /// <summary>
        /// RemoteDbMember rows are mapped by RemoteDbMemberTypeConfiguration. OnModelCreating
        /// removes RecentActivity from this entity's model, so EF neither reads nor writes a column
        /// for it, and MemberReaderToClass likewise sets it to null.
        /// </summary>
        public DbSet<RemoteDbMember> RemoteDbMember { get; set; }
        /// <summary>
        /// Analysis is the root of each measurement record. AnalysisReaderToClass fills its scalar
        /// fields from MEMBERID, STDDATE and the aany_ columns and hangs every other measurement
        /// type below off it, while OnModelCreating keeps its RemoteMemo property out of the EF
        /// model.
        /// </summary>
        public DbSet<Orm.Analysis>              Analysis            { get; set; }
        /// <summary>
        /// Member objects come from this set through EF, and AnalysisReaderToClass also builds one
        /// nested in each Analysis from the amem_ columns. As with RemoteDbMember, RecentActivity
        /// is ignored by EF.
        /// </summary>
        public DbSet<Orm.Member>                Member              { get; set; }
        /// <summary>
        /// Machine data reaches an Analysis through the amac_ prefix. Its fields are text codes
        /// plus Int32 flags, and unlike the member types its IsKgLb is numeric.
        /// </summary>
        public DbSet<Orm.Machine>               Machine             { get; set; }
        /// <summary>
        /// BodyCell is read from abcm_ columns: an Int32 ControlValue and Grade, and the five
        /// whole-body Boundary values Min, Max, Low, Top and Standard.
        /// </summary>
        public DbSet<Orm.BodyCell>              BodyCell            { get; set; }
        /// <summary>
        /// BodyFatMass (ambf_) differs from most measurement types. Its ControlValue is Decimal
        /// rather than Int32, it carries ControlStep, PracticalTop and PracticalUnder, and it has
        /// separate boundary sets for arm, leg and trunk.
        /// </summary>
        public DbSet<Orm.BodyFatMass>           BodyFatMass         { get; set; }
        /// <summary>
        /// BodyFatMassP (ambfp_) stores per-segment values for left and right arm, left and right
        /// leg and the trunk, but no boundary fields.
        /// </summary>
        public DbSet<Orm.BodyFatMassPercent>    BodyFatMassP        { get; set; }
        /// <summary>
        /// BodyFatRate (apbf_) adds a Decimal TopmaxLimit to the usual value, Int32 control value,
        /// grade and five boundaries.
        /// </summary>
        public DbSet<Orm.BodyFatRate>           BodyFatRate         { get; set; }
        /// <summary>
        /// BodyMassIdx (abmi_) has the same field shape as BodyFatRate, TopmaxLimit included.
        /// </summary>
        public DbSet<Orm.BodyMassIndex>         BodyMassIdx         { get; set; }
        /// <summary>
        /// Edema (aedm_) has Int32 GradeLow and GradeTop next to Grade, whole-body boundaries and
        /// five segment values, but no per-segment boundaries.
        /// </summary>
        public DbSet<Orm.Edema>                 Edema               { get; set; }
        /// <summary>
        /// EdemaFluid (aedmf_) holds only value, control value, grade and the five segment values,
        /// with no boundary fields.
        /// </summary>
        public DbSet<Orm.EdemaFluid>            EdemaFluid          { get; set; }
        /// <summary>
        /// ExtCellFluid (aecf_) has whole-body boundaries and segment values but no per-segment
        /// boundaries.
        /// </summary>
        public DbSet<Orm.ExtraCellularFluid>    ExtCellFluid        { get; set; }
        /// <summary>
        /// ExtCellWater (aecw_) carries a full Min/Max/Low/Top/Standard boundary set for each of
        /// arm, leg and trunk as well as for the whole body. That makes it one of the widest groups
        /// in the analysis row.
        /// </summary>
        public DbSet<Orm.ExtraCellularWater>    ExtCellWater        { get; set; }
        /// <summary>
        /// Impedance (aimp_) holds 30 Int32 readings: left hand, right hand, left foot, right foot
        /// and trunk, each at 1k, 5k, 50k, 250k, 550k and 1m. None of them has a null guard.
        /// </summary>
        public DbSet<Orm.Impedance>             Impedance           { get; set; }
        /// <summary>
        /// IntCellFluid (aicf_) mirrors ExtCellFluid field for field, so a column change to one
        /// group usually needs the matching change to the other.
        /// </summary>
        public DbSet<Orm.IntraCellularFluid>    IntCellFluid        { get; set; }
        /// <summary>
        /// IntCellWater (aicw_) mirrors ExtCellWater, including its per-segment boundary sets.
        /// </summary>
        public DbSet<Orm.IntraCellularWater>    IntCellWater        { get; set; }
        /// <summary>
        /// LeanBodyMass (albm_) uses a Decimal ControlValue and full per-segment boundaries.
        /// </summary>
        public DbSet<Orm.LeanBodyMass>          LeanBodyMass        { get; set; }
        /// <summary>
        /// LowBodyBal (albb_) has only value, Int32 control value, grade and the five whole-body
        /// boundaries.
        /// </summary>
        public DbSet<Orm.LowerBodyBalance>      LowBodyBal          { get; set; }
        /// <summary>
        /// Mineral (amnl_) adds Int32 PracticalTop and PracticalUnder to the basic value, grade and
        /// boundary shape.
        /// </summary>
        public DbSet<Orm.Mineral>               Mineral             { get; set; }
        /// <summary>
        /// MuscleMass (aslm_) has a Decimal ControlValue and full per-segment boundaries, like
        /// LeanBodyMass.
        /// </summary>
        public DbSet<Orm.MuscleMass>            MuscleMass          { get; set; }
        /// <summary>
        /// MuscleMassWT (aslmw_) is read without Value, ControlValue or Grade. Only boundaries and
        /// segment values are filled, so those three keep their type defaults in every mapped
        /// Analysis.
        /// </summary>
        public DbSet<Orm.MuscleMassCurrWT>      MuscleMassWT        { get; set; }
        /// <summary>
        /// MuscleMassP (aslmp_) holds segment values without any boundaries.
        /// </summary>
        public DbSet<Orm.MuscleMassPercent>     MuscleMassP         { get; set; }
        /// <summary>
        /// PhaseAngle (apa_) holds 12 Int32 values: four hand and foot pairings, each at 5K, 50K
        /// and 250K.
        /// </summary>
        public DbSet<Orm.PhaseAngle>            PhaseAngle          { get; set; }
        /// <summary>
        /// Pressure (aprs_) holds eight Int32 values: pulse, a pressure-rate product, and systolic,
        /// diastolic and mean pressure for left and for right.
        /// </summary>
        public DbSet<Orm.Pressure>              Pressure            { get; set; }
        /// <summary>
        /// Protein (aprt_) has the same shape as Mineral, including PracticalTop and
        /// PracticalUnder.
        /// </summary>
        public DbSet<Orm.Protein>               Protein             { get; set; }
        /// <summary>
        /// Reactance (arct_) uses the same 30-reading site and frequency layout as Impedance.
        /// </summary>
        public DbSet<Orm.Reactance>             Reactance           { get; set; }
        /// <summary>
        /// SkelMusMass (asmm_) has whole-body boundaries and segment values, without per-segment
        /// boundaries.
        /// </summary>
        public DbSet<Orm.SkeletalMuscleMass>    SkelMusMass         { get; set; }
        /// <summary>
        /// SubcuFatMass (asfm_) has the plain value, control value, grade and five-boundary shape.
        /// </summary>
        public DbSet<Orm.SubcutaneousFatMass>   SubcuFatMass        { get; set; }
        /// <summary>
        /// TotBodyWater (atbw_) combines PracticalTop and PracticalUnder with full per-segment
        /// boundaries, so it is the widest measurement group read.
        /// </summary>
        public DbSet<Orm.TotalBodyWater>        TotBodyWater        { get; set; }
        /// <summary>
        /// UppBodyBal (aubb_) matches LowBodyBal's shape.
        /// </summary>
        public DbSet<Orm.UpperBodyBalance>      UppBodyBal          { get; set; }
        /// <summary>
        /// VisceralFat is read from the amvf_ columns, a prefix that does not follow the property
        /// name, so trace it by prefix rather than by type name.
        /// </summary>
        public DbSet<Orm.VisceralFat>           VisceralFat         { get; set; }
        /// <summary>
        /// VisFatArea (avfa_) uses the plain value, grade and five-boundary shape.
        /// </summary>
        public DbSet<Orm.VisceralFatArea>       VisFatArea          { get; set; }
        /// <summary>
        /// VisFatRatio is read from avsr_ columns with the same plain shape as VisFatArea.
        /// </summary>
        public DbSet<Orm.VisceralFatRatio>      VisFatRatio         { get; set; }
        /// <summary>
        /// WaistHipRatio (awhr_) adds Int32 Level and Type to the plain shape.
        /// </summary>
        public DbSet<Orm.WaistHipRatio>         WaistHipRatio       { get; set; }
        /// <summary>
        /// Weight (awgt_) has a Decimal ControlValue plus WeightRecommend and CLOTHWEIGHT, all
        /// unguarded Decimal unboxes.
        /// </summary>
        public DbSet<Orm.Weight>                Weight              { get; set; }
        /// <summary>
        /// Rohrer (arhr_) has TopMaxLimit and boundaries but no ControlValue or Grade.
        /// </summary>
        public DbSet<Orm.Rohrer>                Rohrer              { get; set; }
        /// <summary>
        /// TbwLbm (atlbm_) holds only Value and the five boundaries.
        /// </summary>
        public DbSet<Orm.TotalBodyWaterLeanBodyMass> TbwLbm         { get; set; }
        /// <summary>
        /// RemoteMemo is mapped through RemoteDbMemoTypeConfiguration. Because Analysis.RemoteMemo
        /// is ignored in OnModelCreating, EF keeps memos as a standalone set with no navigation
        /// from Analysis.
        /// </summary>
        public DbSet<RemoteDbMemo>              RemoteMemo          { get; set; }
        /// <summary>
        /// FoodList, FoodMenu and FoodKorUserData are available through EF here and are also filled
        /// by hand through their own reader mappers below.
        /// </summary>
        public DbSet<Orm.FoodList>              FoodList            { get; set; }  
        public DbSet<Orm.FoodMenu>              FoodMenu            { get; set; }
        public DbSet<Orm.FoodKorUserData>       FoodKorUserData     { get; set; }
        
        /// <summary>
        /// Column-alias prefixes for the wide analysis row, 37 entries. The first 36 appear in the
        /// same order as the groups read in AnalysisReaderToClass: aany for the top-level Analysis
        /// fields, amem for the nested member, and so on down to atlbm. The final "aaky" has no
        /// columns read there. It is an instance field, so each context gets its own array.
        /// </summary>
        public String[] analysis_real_table = new String[] { "aany", "amem" , "amac", "abcm", "ambf", "ambfp", "apbf", "abmi" , "aedm", "aedmf", "aecf", "aecw",
                                                            "aimp", "aicf", "aicw", "albm" , "albb", "amnl", "aslm", "aslmw", "aslmp", "apa", "aprs", "aprt", "arct", "asmm",
                                                            "asfm", "atbw", "aubb", "amvf", "avfa", "avsr",
                                                            "awhr", "awgt", "arhr", "atlbm", "aaky"};

        /// <summary>
        /// Compile-time constant, so its value is copied into any calling assembly at build time.
        /// Changing it means rebuilding those callers as well.
        /// </summary>
        public const int REQUEST_NUM = 30;
        /// <summary>
        /// Also a const. Passed to fuSleep as mSec it blocks the calling thread for about 250 ms, a
        /// quarter of a second.
        /// </summary>
        public const int REQUEST_SLEEP = 250;

        /// <summary>
        /// The cast selects DbContext's (DbConnection, bool) constructor.
        /// contextOwnsConnection:false means disposing this context leaves the FbConnection open
        /// and undisposed, so the caller remains responsible for closing it. IsSetInitializer
        /// defaults to false, so callers that omit it do not register an initializer from here.
        /// </summary>
        public RemoteDbApiDbSet(FbConnection database, String TmpIsKgLb, Boolean IsSetInitializer = false)
            : base((System.Data.Common.DbConnection)database, contextOwnsConnection:false)
        {
            // TmpIsKgLb is stored as given, null included; nothing here checks its content.
            _IsKgLb = TmpIsKgLb;
            // SetInitializer is static and keyed by context type. Once any instance passes true,
            // CreateDatabaseIfNotExists applies to every later RemoteDbApiDbSet in the AppDomain,
            // even those built with false. It creates the database and schema on first use only
            // when the database does not yet exist.
            if (IsSetInitializer == true)
                Database.SetInitializer<RemoteDbApiDbSet>(new CreateDatabaseIfNotExists<RemoteDbApiDbSet>());
        }

        /// <summary>
        /// ORM 관련 Setting
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

            // Each Add hands EF an EntityTypeConfiguration for one model type. EF6 runs
            // OnModelCreating once per context type per AppDomain and caches the result, so edits
            // here take effect only in a new process. These mappings govern EF queries and saves
            // only. The reader mappers look up columns by their own literal names, so a column
            // rename here does not reach them.
            modelBuilder.Configurations.Add(new RemoteDbMemberTypeConfiguration());
            // The Analysis configuration comes first among the Orm types, and the measurement
            // configurations that follow keep the same order as the DbSet declarations above,
            // which makes it easier to check that each set has its mapping.
            modelBuilder.Configurations.Add(new Orm.AnalysisTypeConfiguration());
            // Member is configured separately from RemoteDbMember although both carry the same
            // member fields; each type needs its own configuration for EF to map it.
            modelBuilder.Configurations.Add(new Orm.MemberTypeConfiguration());
            // Machine's configuration defines how EF reads the table whose columns
            // AnalysisReaderToClass also reads under the amac_ prefix.
            modelBuilder.Configurations.Add(new Orm.MachineTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.BodyCellTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.BodyFatMassTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.BodyFatMassPercentTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.BodyFatRateTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.BodyMassIndexTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.EdemaTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.EdemaFluidTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.ExtraCellularFluidTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.ExtraCellularWaterTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.ImpedanceTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.IntraCellularFluidTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.IntraCellularWaterTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.LeanBodyMassTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.LowerBodyBalanceTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.MineralTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.MuscleMassTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.MuscleMassCurrWTTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.MuscleMassPercentTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.PhaseAngleTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.PressureTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.ProteinTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.ReactanceTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.SkeletalMuscleMassTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.SubcutaneousFatMassTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.TotalBodyWaterTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.UpperBodyBalanceTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.VisceralFatTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.VisceralFatAreaTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.VisceralFatRatioTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.WaistHipRatioTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.WeightTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.RohrerTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.TotalBodyWaterLeanBodyMassTypeConfiguration());
            // RemoteDbMemoTypeConfiguration, like RemoteDbMemberTypeConfiguration at the top, is
            // referenced without the Orm alias. It therefore resolves from this file's namespace
            // scope rather than from Braledor.Api.Model.
            modelBuilder.Configurations.Add(new RemoteDbMemoTypeConfiguration());
            // The three food configurations cover types that also have hand-written reader
            // mappers. A column renamed in a configuration has to be renamed in the matching
            // reader method too, or that method returns null for every row.
            modelBuilder.Configurations.Add(new Orm.FoodListTypeConfiguration());
            modelBuilder.Configurations.Add(new Orm.FoodMenuTypeConfiguration());
            // FoodKorUserData is the last registered type. Its reader mapper reads u_-prefixed
            // column names, which must stay consistent with whatever this configuration maps.
            modelBuilder.Configurations.Add(new Orm.FoodKorUserDataTypeConfiguration());

            // Ignore removes RecentActivity from the model, so EF's conventions do not try to map
            // it as a column or relationship. Removing this line would make EF expect the property
            // in the database schema.
            modelBuilder.Entity<RemoteDbMember>().Ignore(t => t.RecentActivity);
            // The same exclusion applied to Orm.Member, keeping the two member types consistent
            // with each other.
            modelBuilder.Entity<Orm.Member>().Ignore(t => t.RecentActivity);
            // Analysis.RemoteMemo is kept out of the model, so EF does not load memos with an
            // analysis or expect a relationship between the two tables.
            modelBuilder.Entity<Orm.Analysis>().Ignore(t => t.RemoteMemo);

            // The base call runs after every custom registration above, so it sees the complete
            // set of configurations and ignored properties.
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Sleep처리를 해준다.
        /// </summary>
        /// <param name="mSec">sleep Milli Second Value</param>
        public void fuSleep(int mSec, Exception ee)
        {
            // Task.Run starts the async delay on the thread pool, and the Wait below blocks the
            // caller until it finishes. The net effect is a synchronous pause of about mSec
            // milliseconds; fuSleep(REQUEST_SLEEP) pauses roughly 250 ms. Timer resolution can
            // make the actual pause somewhat longer.
            Task task = Task.Run(async () => 
            {
                // Task.Delay(0) completes at once and Task.Delay(-1) never completes, blocking the
                // caller indefinitely. Values below -1 throw ArgumentOutOfRangeException, which
                // surfaces from Wait wrapped in an AggregateException.
                await Task.Delay(mSec);
            });
            // Wait blocks the calling thread. Because the await runs inside Task.Run, where no
            // synchronization context is captured, its continuation does not need the blocked
            // thread and the wait can complete.
            task.Wait();
        }

        /// <summary>
        /// FbDataReader의 데이터를
        /// FoodMenu Class List에 대입한다.
        /// </summary>
        /// <param name="fbReader"></param>
        public List<Orm.FoodMenu> FoodMenuReaderToClassList(FbDataReader fbReader)
        {
            // The list is created before reading starts, so a result set with no rows yields an
            // empty list, never null.
            List<Orm.FoodMenu> listFoodMenu = new List<Orm.FoodMenu>();
            // Read advances the reader one row at a time until it is exhausted. The reader is left
            // at its end and is not closed here, so closing it stays with the caller. An exception
            // thrown by Read itself is not caught and propagates out of this method.
            while (fbReader.Read())
            {
                // A row that fails to map is added as a null element, so the list count always
                // equals the row count. Callers must check each element. For example, three rows
                // with a NULL F_DayIndex in the second give [menu, null, menu].
                listFoodMenu.Add(FoodMenuReaderToClass(fbReader));
            }
            // Returns the list with the reader already consumed; calling this method again on the
            // same reader returns an empty list.
            return listFoodMenu;
        }

        /// <summary>
        /// 일단 단일로 Menu Class를 생성해서 보낸다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public Orm.FoodMenu FoodMenuReaderToClass(FbDataReader fbReader)
        {
            // fm starts as null so that any failure inside the try leaves the method returning
            // null.
            Orm.FoodMenu fm = null;
            // The try covers the whole initializer. A single unreadable column discards the entire
            // row instead of returning a partly filled FoodMenu.
            try
            {
                // Id is unboxed as Int64 and F_DayIndex as Int32. These casts need exactly that
                // boxed type, so a NULL, or a column whose provider type differs (for example
                // SMALLINT arriving as Int16), throws InvalidCastException. Every other field goes
                // through ToString, so a NULL there becomes an empty string. The m_, l_ and d_
                // groups each read the same five names: Staple, SideDish1, SideDish2, Milk, Fruit.
                fm = new Orm.FoodMenu
                {
                    Id = (Int64)fbReader["Id"],
                    F_MemberId = fbReader["F_MemberId"].ToString(),
                    F_StdDate = fbReader["F_StdDate"].ToString(),
                    F_DayIndex = (Int32)fbReader["F_DayIndex"],
                    m_Staple = fbReader["m_Staple"].ToString(),
                    m_SideDish1 = fbReader["m_SideDish1"].ToString(),
                    m_SideDish2 = fbReader["m_SideDish2"].ToString(),
                    m_Milk = fbReader["m_Milk"].ToString(),
                    m_Fruit = fbReader["m_Fruit"].ToString(),
                    l_Staple = fbReader["l_Staple"].ToString(),
                    l_SideDish1 = fbReader["l_SideDish1"].ToString(),
                    l_SideDish2 = fbReader["l_SideDish2"].ToString(),
                    l_Milk = fbReader["l_Milk"].ToString(),
                    l_Fruit = fbReader["l_Fruit"].ToString(),
                    d_Staple = fbReader["d_Staple"].ToString(),
                    d_SideDish1 = fbReader["d_SideDish1"].ToString(),
                    d_SideDish2 = fbReader["d_SideDish2"].ToString(),
                    d_Milk = fbReader["d_Milk"].ToString(),
                    d_Fruit = fbReader["d_Fruit"].ToString(),
                    F_Comment = fbReader["F_Comment"].ToString()
                };
            }
            catch (Exception ex)
            {
                // Logs the method signature text and the full exception string, which includes
                // type, message and stack trace. Nothing is rethrown, so callers learn of the
                // failure only through the null result.
                Logger.Instance.WriteLogInfo("FoodMenuReaderToClass(FbDataReader fbReader)", ex.ToString());
                // The object initializer assigns fm only after every column has been read. fm is
                // therefore still null here, and this line just keeps the null result explicit.
                fm = null;
            }
            // Returns either a fully mapped FoodMenu or null; a partially filled object never
            // leaves this method.
            return fm;
        }

        /// <summary>
        /// FbDataReader의 데이터를
        /// FoodList Class List에 대입한다.
        /// </summary>
        /// <param name="fbReader"></param>
        public List<Orm.FoodList> FoodListReaderToClassList(FbDataReader fbReader)
        {
            // A new list per call. With no rows the result is an empty list.
            List<Orm.FoodList> listFoodList = new List<Orm.FoodList>();
            // Each call of Read moves to the next row and returns false at the end. Any error Read
            // raises is not caught here, unlike mapping errors, which the per-row method turns
            // into nulls.
            while (fbReader.Read())
            {
                // Failed rows become null entries rather than being skipped, so positions in the
                // list line up with row positions in the result set.
                listFoodList.Add(FoodListReaderToClass(fbReader));
            }
            // Returns after the reader is exhausted; the reader itself stays open for the caller
            // to dispose.
            return listFoodList;
        }

        /// <summary>
        /// 일단 단일로 Food Class를 생성해서 보낸다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public Orm.FoodList FoodListReaderToClass(FbDataReader fbReader)
        {
            // The result variable starts as null and stays null if any column fails.
            Orm.FoodList fm = null;
            // One try around the whole row, so a bad nutrient column discards the food's names and
            // codes as well.
            try
            {
                // The 19 numeric fields from Staple to VegetableFiber are unboxed as Decimal with
                // no null guard. A NULL in any of them, or a column whose provider returns Double
                // instead of Decimal, makes the whole row null. The six text fields, including
                // FoodKindNo and FoodNameNo, go through ToString and come out as text even if
                // stored as numbers.
                fm = new Orm.FoodList
                {
                    Id = (Int64)fbReader["Id"],
                    FoodClass = fbReader["FoodClass"].ToString(),
                    FoodKindNo = fbReader["FoodKindNo"].ToString(),
                    FoodKind = fbReader["FoodKind"].ToString(),
                    FoodNameNo = fbReader["FoodNameNo"].ToString(),
                    FoodName = fbReader["FoodName"].ToString(),
                    FoodStuff = fbReader["FoodStuff"].ToString(),
                    Staple = (Decimal)fbReader["Staple"],
                    SideDish1 = (Decimal)fbReader["SideDish1"],
                    SideDish2 = (Decimal)fbReader["SideDish2"],
                    Milk = (Decimal)fbReader["Milk"],
                    Fruit = (Decimal)fbReader["Fruit"],
                    Calory = (Decimal)fbReader["Calory"],
                    Protein = (Decimal)fbReader["Protein"],
                    Fat = (Decimal)fbReader["Fat"],
                    Carbohydrate = (Decimal)fbReader["Carbohydrate"],
                    Cholesterol = (Decimal)fbReader["Cholesterol"],
                    Calcium = (Decimal)fbReader["Calcium"],
                    Iron = (Decimal)fbReader["Iron"],
                    Kalium = (Decimal)fbReader["Kalium"],
                    VitaminsA = (Decimal)fbReader["VitaminsA"],
                    VitaminsB1 = (Decimal)fbReader["VitaminsB1"],
                    VitaminsB2 = (Decimal)fbReader["VitaminsB2"],
                    VitaminsC = (Decimal)fbReader["VitaminsC"],
                    Salt = (Decimal)fbReader["Salt"],
                    VegetableFiber = (Decimal)fbReader["VegetableFiber"]
                };
            }
            catch (Exception ex)
            {
                // Same logging pattern as the other mappers: the method signature text plus the
                // exception's full string, with no rethrow.
                Logger.Instance.WriteLogInfo("FoodListReaderToClass(FbDataReader fbReader)", ex.ToString());
                // Explicitly keeps the null result; fm was never assigned, because the initializer
                // failed before completing.
                fm = null;
            }
            // Returns either a complete FoodList or null.
            return fm;
        }

        /// <summary>
        /// 회원정보를 Db로부터 받아서 반환한다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public List<RemoteDbMember> MemberReaderToClassList(FbDataReader fbReader)
        {
            // The result list starts empty, so a query with no matching members returns an empty
            // list rather than null.
            List<RemoteDbMember> fbMember = new List<RemoteDbMember>();
            // Drives the reader to its end. Mapping failures are absorbed per row, but failures
            // from Read itself escape to the caller.
            while (fbReader.Read())
            {
                // Null entries mark rows MemberReaderToClass could not map. A caller searching by
                // MemberId must skip nulls before dereferencing.
                fbMember.Add(MemberReaderToClass(fbReader));
            }
            // Returns the collected members; the reader is not closed here.
            return fbMember;
        }

        /// <summary>
        /// 회원정보를 Db로부터 받아서 반환한다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public RemoteDbMember MemberReaderToClass(FbDataReader fbReader)
        {
            // Starts as null so that a failed row yields null.
            RemoteDbMember res = null;
            // The try spans all 31 assignments, so one bad column drops the whole member.
            try
            {
                // These column names are unprefixed, unlike the amem_ aliases that
                // AnalysisReaderToClass reads for the same fields, so the source query must expose
                // them under these exact names. Id is never read and keeps its default. Height,
                // StandardWeight, Weight and GoalWeight must box as Decimal and user_activity as
                // Int32, or the row fails. Date-like fields such as Birthday and JoinDate are read
                // with ToString; if the column is a date type, the text follows the current
                // culture's format.
                res = new RemoteDbMember()
                {
                    MemberId            = fbReader["MemberId"].ToString(),
                    IdNumber            = fbReader["IdNumber"].ToString(),
                    Name                = fbReader["Name"].ToString(),
                    Birthday            = fbReader["Birthday"].ToString(),
                    Sex                 = fbReader["Sex"].ToString(),
                    Height              = (Decimal) fbReader["Height"],
                    GroupName           = fbReader["GroupName"].ToString(),
                    Email               = fbReader["Email"].ToString(),
                    Phone               = fbReader["Phone"].ToString(),
                    StandardWeight      = (Decimal) fbReader["StandardWeight"],
                    Weight              = (Decimal) fbReader["Weight"],
                    GoalWeight          = (Decimal) fbReader["GoalWeight"],
                    GoalDate            = fbReader["GoalDate"].ToString(),
                    Priority            = fbReader["Priority"].ToString(),
                    JoinDate            = fbReader["JoinDate"].ToString(),
                    UpdateDate          = fbReader["UpdateDate"].ToString(),
                    PlayerGroup         = fbReader["PlayerGroup"].ToString(),
                    PlayerNumber        = fbReader["PlayerNumber"].ToString(),
                    PlayerPosition      = fbReader["PlayerPosition"].ToString(),
                    RecentActivity      = null,
                    neis_hakyunyear     = fbReader["neis_hakyunyear"].ToString(),
                    neis_gwajungname    = fbReader["neis_gwajungname"].ToString(),
                    neis_gyeyualname    = fbReader["neis_gyeyualname"].ToString(),
                    neis_hakyun         = fbReader["neis_hakyun"].ToString(),
                    neis_hakgwaname     = fbReader["neis_hakgwaname"].ToString(),
                    neis_banname        = fbReader["neis_banname"].ToString(),
                    neis_bancode        = fbReader["neis_bancode"].ToString(),
                    neis_hakbunnumber   = fbReader["neis_hakbunnumber"].ToString(),
                    user_activity       = (Int32) fbReader["user_activity"],
                    ACCESSIONNUMBER     = fbReader["ACCESSIONNUMBER"].ToString(),
                    IsKgLb              = fbReader["IsKgLb"].ToString()
                };
            }
            catch (Exception ex)
            {
                // Logs under the signature text "MemberReaderToClass(FbDataReader fbReader)" with
                // the full exception string; the caller only sees the null.
                Logger.Instance.WriteLogInfo("MemberReaderToClass(FbDataReader fbReader)", ex.ToString());
                // Keeps null as the failure result; res was not assigned, because construction did
                // not finish.
                res = null;
            }
            // Returns a complete RemoteDbMember with RecentActivity null, or null.
            return res;
        }


        /// <summary>
        /// 분석정보를 Db로부터 받아서 반환한다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public List<Orm.Analysis> AnalysisReaderToClassList(FbDataReader fbReader)
        {
            // Fresh list per call; an empty result set gives an empty list.
            List<Orm.Analysis> fbAnalysis = new List<Orm.Analysis>();
            // Reads every row to the end. Only mapping errors are caught per row; errors from Read
            // propagate.
            while (fbReader.Read())
            {
                // Each wide row becomes one Analysis with all its nested measurement objects, or
                // null if any of its columns fails. A single query can therefore return a list
                // with some null entries between valid analyses.
                fbAnalysis.Add(AnalysisReaderToClass(fbReader));
            }
            // Returns the list with the reader consumed and still open.
            return fbAnalysis;
        }

        /// <summary>
        /// 회원정보를 Db로부터 받아서 반환한다.
        /// 분석정보를 Db로부터 받아서 반환한다.
        ///
        /// "aany", "amem" , "amac", "abcm", "ambf", "ambfp", "apbf", "abmi" , "aedm", "aedmf", "aecf", "aecw",
        /// "aimp", "aicf", "aicw", "albm" , "albb", "amnl", "aslm", "aslmw", "aslmp", "apa", "aprs", "aprt",
        /// "arct", "asmm", "asfm", "atbw", "aubb", "amvf", "avfa", "avsr", "awhr", "awgt", "arhr", "atlbm"
        /// 
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public Orm.Analysis AnalysisReaderToClass(FbDataReader fbReader)
        {
            // Starts as null; the large initializer below assigns res only if every column across
            // all groups reads successfully.
            Orm.Analysis res = null;
            // One try covers the whole nested build. The 36 prefixed groups are built in source
            // order inside a single initializer, so one NULL or mistyped column in any of them,
            // for example aimp_Trunk1m, drops the entire Analysis, its Member and Machine
            // included.
            try
            {
                // Columns come from one wide row: aany_ for Analysis itself except the unprefixed
                // MEMBERID and STDDATE, then one prefix per nested object. Fields from MONTH_VALUE
                // on, plus BMIFORKIKO, use a guard: a NULL column's ToString is "", which maps to
                // 0, so NULL 12.5 vs. NULL gives 12.5 or 0. The guard covers only NULL; a
                // non-Decimal value still throws. IS_APBOARD and IsDel are true only when the text
                // is exactly "1"; "0", "" from NULL, or "Y" all give false.
                res = new Orm.Analysis()
                {
                    /*
                     * aany 분석기본기록정보
                     */
                    Id = (Int64)fbReader["aany_Id"],
                    MEMBERID = fbReader["MEMBERID"].ToString(),
                    STDDATE = fbReader["STDDATE"].ToString(),
                    PrintFormat = fbReader["aany_PrintFormat"].ToString(),
                    AnalysisDate = fbReader["aany_AnalysisDate"].ToString(),
                    IdNumber = fbReader["aany_IdNumber"].ToString(),
                    Gender = fbReader["aany_Gender"].ToString(),
                    Age = (Int32)fbReader["aany_Age"],
                    Height = (Decimal)fbReader["aany_Height"],
                    Fat = (Decimal)fbReader["aany_Fat"],
                    FatLow = (Decimal)fbReader["aany_FatLow"],
                    FatTop = (Decimal)fbReader["aany_FatTop"],
                    BasalMetabolicRate = (Int32)fbReader["aany_BasalMetabolicRate"],
                    BasalMetabolicRateMin = (Int32)fbReader["aany_BasalMetabolicRateMin"],
                    BasalMetabolicRateLow = (Int32)fbReader["aany_BasalMetabolicRateLow"],
                    BasalMetabolicRateTop = (Int32)fbReader["aany_BasalMetabolicRateTop"],
                    BasalMetabolicRateMax = (Int32)fbReader["aany_BasalMetabolicRateMax"],
                    ImpedanceQuantity = (Int32)fbReader["aany_ImpedanceQuantity"],
                    PhaseangleQuantity = (Decimal)fbReader["aany_PhaseangleQuantity"],
                    FatType = (Int32)fbReader["aany_FatType"],
                    FatXY = fbReader["aany_FatXY"].ToString(),
                    BodyAge = (Int32)fbReader["aany_BodyAge"],
                    Calory = (Int32)fbReader["aany_Calory"],
                    BeautyWeight = (Decimal)fbReader["aany_BeautyWeight"],
                    ControlGuideForMe = (Int32)fbReader["aany_ControlGuideForMe"],
                    WeekTimeForCalory = (Int32)fbReader["aany_WeekTimeForCalory"],
                    WaistMeasurement = (Decimal)fbReader["aany_WaistMeasurement"],
                    Vfa05Year = (Int32)fbReader["aany_Vfa05Year"],
                    Vfa10Year = (Int32)fbReader["aany_Vfa10Year"],
                    Vfa15Year = (Int32)fbReader["aany_Vfa15Year"],
                    Vfa20Year = (Int32)fbReader["aany_Vfa20Year"],
                    Bmr05Year = (Int32)fbReader["aany_Bmr05Year"],
                    Bmr10Year = (Int32)fbReader["aany_Bmr10Year"],
                    Bmr15Year = (Int32)fbReader["aany_Bmr15Year"],
                    Bmr20Year = (Int32)fbReader["aany_Bmr20Year"],
                    TotalScore = (Int32)fbReader["aany_TotalScore"],
                    KikoKidsState = (Int32)fbReader["aany_KikoKidsState"],
                    KikoFatXy = fbReader["aany_KikoFatXy"].ToString(),
                    WeightForKiko = (Int32)fbReader["aany_WeightForKiko"],
                    HeightForKiko = (Int32)fbReader["aany_HeightForKiko"],
                    BMIFORKIKO = String.IsNullOrEmpty(fbReader["aany_BMIFORKIKO"].ToString()) == true ? 0 : (Int32)fbReader["aany_BMIFORKIKO"],
                    TargetToControl = (Decimal)fbReader["aany_TargetToControl"],
                    UpperLowBalance = (Decimal)fbReader["aany_UpperLowBalance"],
                    UpperLowBalanceLow = (Decimal)fbReader["aany_UpperLowBalanceLow"],
                    UpperLowBalanceTop = (Decimal)fbReader["aany_UpperLowBalanceTop"],
                    ThickRightArm = (Decimal)fbReader["aany_ThickRightArm"],
                    ThickLeftArm = (Decimal)fbReader["aany_ThickLeftArm"],
                    ThickRightLeg = (Decimal)fbReader["aany_ThickRightLeg"],
                    ThickLeftLeg = (Decimal)fbReader["aany_ThickLeftLeg"],
                    ThickHip = (Decimal)fbReader["aany_ThickHip"],
                    BeautyWeightControlValue = (Decimal)fbReader["aany_BeautyWeightControlValue"],
                    USERONEWEEKCONTROL = (Decimal)fbReader["aany_UserOneWeekControl"],
                    USEREXERCISECALORY = (Decimal)fbReader["aany_UserExerciseCalory"],
                    USERACTIVITYVALUE = (Decimal)fbReader["aany_UserActivityValue"],
                    WAISTLIMIT = (Decimal)fbReader["aany_WAISTLIMIT"],
                    HEMODIALYSIS = (Int32)fbReader["aany_HEMODIALYSIS"],
                    BONE_MASS = (Decimal)fbReader["aany_BONE_MASS"],
                    BONE_DENSITY = (Decimal)fbReader["aany_BONE_DENSITY"],
                    BONE_DENSITY_T = (Decimal)fbReader["aany_BONE_DENSITY_T"],
                    BONE_DENSITY_Z = (Decimal)fbReader["aany_BONE_DENSITY_Z"],
                    BONE_DENSITY_HIP = (Decimal)fbReader["aany_BONE_DENSITY_HIP"],
                    BONE_DENSITY_T_HIP = (Decimal)fbReader["aany_BONE_DENSITY_T_HIP"],
                    BONE_DENSITY_Z_HIP = (Decimal)fbReader["aany_BONE_DENSITY_Z_HIP"],
                    BONE_DENSITY_LUMBAR = (Decimal)fbReader["aany_BONE_DENSITY_LUMBAR"],
                    BONE_DENSITY_T_LUMBAR = (Decimal)fbReader["aany_BONE_DENSITY_T_LUMBAR"],
                    BONE_DENSITY_Z_LUMBAR = (Decimal)fbReader["aany_BONE_DENSITY_Z_LUMBAR"],
                    BONE_DENSITY_FEMOR = (Decimal)fbReader["aany_BONE_DENSITY_FEMOR"],
                    BONE_DENSITY_T_FEMOR = (Decimal)fbReader["aany_BONE_DENSITY_T_FEMOR"],
                    BONE_DENSITY_Z_FEMOR = (Decimal)fbReader["aany_BONE_DENSITY_Z_FEMOR"],
                    BONE_DENSITY_T_TOTAL = (Decimal)fbReader["aany_BONE_DENSITY_T_TOTAL"],
                    ASMI = (Decimal)fbReader["aany_ASMI"],
                    ASMI_Z = (Decimal)fbReader["aany_ASMI_Z"],
                    ASMI_LOW = (Decimal)fbReader["aany_ASMI_LOW"],
                    ASMI_TOP = (Decimal)fbReader["aany_ASMI_TOP"],
                    SMI = (Decimal)fbReader["aany_SMI"],
                    SMI_LOW = (Decimal)fbReader["aany_SMI_LOW"],
                    SMI_TOP = (Decimal)fbReader["aany_SMI_TOP"],
                    FFMI = (Decimal)fbReader["aany_FFMI"],
                    FFMI_LOW = (Decimal)fbReader["aany_FFMI_LOW"],
                    FFMI_TOP = (Decimal)fbReader["aany_FFMI_TOP"],
                    MONTH_VALUE = String.IsNullOrEmpty(fbReader["aany_MONTH_VALUE"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MONTH_VALUE"],
                    BODY_TYPE_27 = String.IsNullOrEmpty(fbReader["aany_BODY_TYPE_27"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BODY_TYPE_27"],
                    BCM_MIN = String.IsNullOrEmpty(fbReader["aany_BCM_MIN"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BCM_MIN"],
                    BCM_MAX = String.IsNullOrEmpty(fbReader["aany_BCM_MAX"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BCM_MAX"],
                    FMI = String.IsNullOrEmpty(fbReader["aany_FMI"].ToString())== true ? 0 : (Decimal)fbReader["aany_FMI"],
                    FMI_MIN = String.IsNullOrEmpty(fbReader["aany_FMI_MIN"].ToString()) == true ? 0: (Decimal)fbReader["aany_FMI_MIN"],
                    FMI_LOW = String.IsNullOrEmpty(fbReader["aany_FMI_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FMI_LOW"],
                    FMI_HIG = String.IsNullOrEmpty(fbReader["aany_FMI_HIG"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FMI_HIG"],
                    FMI_MAX = String.IsNullOrEmpty(fbReader["aany_FMI_MAX"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FMI_MAX"],
                    SOFT_TISSUE_MINERAL = String.IsNullOrEmpty(fbReader["aany_SOFT_TISSUE_MINERAL"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SOFT_TISSUE_MINERAL"],
                    SOFT_TISSUE_MINERAL_LOW = String.IsNullOrEmpty(fbReader["aany_SOFT_TISSUE_MINERAL_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SOFT_TISSUE_MINERAL_LOW"],
                    SOFT_TISSUE_MINERAL_HIG = String.IsNullOrEmpty(fbReader["aany_SOFT_TISSUE_MINERAL_HIG"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SOFT_TISSUE_MINERAL_HIG"],
                    BONE_MINERAL = String.IsNullOrEmpty(fbReader["aany_BONE_MINERAL"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BONE_MINERAL"],
                    BONE_MINERAL_LOW = String.IsNullOrEmpty(fbReader["aany_BONE_MINERAL_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BONE_MINERAL_LOW"],
                    BONE_MINERAL_HIG = String.IsNullOrEmpty(fbReader["aany_BONE_MINERAL_HIG"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BONE_MINERAL_HIG"],
                    FFMI_MIN = String.IsNullOrEmpty(fbReader["aany_FFMI_MIN"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FFMI_MIN"],
                    FFMI_MAX = String.IsNullOrEmpty(fbReader["aany_FFMI_MAX"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FFMI_MAX"],
                    MINERAL2 = String.IsNullOrEmpty(fbReader["aany_MINERAL2"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MINERAL2"],
                    MINERAL2_MIN = String.IsNullOrEmpty(fbReader["aany_MINERAL2_MIN"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MINERAL2_MIN"],
                    MINERAL2_LOW = String.IsNullOrEmpty(fbReader["aany_MINERAL2_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MINERAL2_LOW"],
                    MINERAL2_HIG = String.IsNullOrEmpty(fbReader["aany_MINERAL2_HIG"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MINERAL2_HIG"],
                    MINERAL2_MAX = String.IsNullOrEmpty(fbReader["aany_MINERAL2_MAX"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MINERAL2_MAX"],
                    SLM_LT_ARM_STD_PERCENT = String.IsNullOrEmpty(fbReader["aany_SLM_LT_ARM_STD_PERCENT"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_LT_ARM_STD_PERCENT"],
                    SLM_RT_ARM_STD_PERCENT = String.IsNullOrEmpty(fbReader["aany_SLM_RT_ARM_STD_PERCENT"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_RT_ARM_STD_PERCENT"],
                    SLM_TR_STD_PERCENT = String.IsNullOrEmpty(fbReader["aany_SLM_TR_STD_PERCENT"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_TR_STD_PERCENT"],
                    SLM_LT_LEG_STD_PERCENT = String.IsNullOrEmpty(fbReader["aany_SLM_LT_LEG_STD_PERCENT"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_LT_LEG_STD_PERCENT"],
                    SLM_RT_LEG_STD_PERCENT = String.IsNullOrEmpty(fbReader["aany_SLM_RT_LEG_STD_PERCENT"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_RT_LEG_STD_PERCENT"],
                    CHILD_GROWTH_SCORE = String.IsNullOrEmpty(fbReader["aany_CHILD_GROWTH_SCORE"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CHILD_GROWTH_SCORE"],
                    ASM = String.IsNullOrEmpty(fbReader["aany_ASM"].ToString()) == true ? 0 : (Decimal)fbReader["aany_ASM"],
                    AMC = String.IsNullOrEmpty(fbReader["aany_AMC"].ToString()) == true ? 0 : (Decimal)fbReader["aany_AMC"],
                    LA_PHASE_ANGLE_50K = String.IsNullOrEmpty(fbReader["aany_LA_PHASE_ANGLE_50K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LA_PHASE_ANGLE_50K"],
                    RA_PHASE_ANGLE_50K = String.IsNullOrEmpty(fbReader["aany_RA_PHASE_ANGLE_50K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RA_PHASE_ANGLE_50K"],
                    LL_PHASE_ANGLE_50K = String.IsNullOrEmpty(fbReader["aany_LL_PHASE_ANGLE_50K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_PHASE_ANGLE_50K"],
                    RL_PHASE_ANGLE_50K = String.IsNullOrEmpty(fbReader["aany_RL_PHASE_ANGLE_50K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_PHASE_ANGLE_50K"],
                    TR_PHASE_ANGLE_50K = String.IsNullOrEmpty(fbReader["aany_TR_PHASE_ANGLE_50K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_TR_PHASE_ANGLE_50K"],
                    LA_PHASE_ANGLE_5K = String.IsNullOrEmpty(fbReader["aany_LA_PHASE_ANGLE_5K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LA_PHASE_ANGLE_5K"],
                    RA_PHASE_ANGLE_5K = String.IsNullOrEmpty(fbReader["aany_RA_PHASE_ANGLE_5K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RA_PHASE_ANGLE_5K"],
                    LL_PHASE_ANGLE_5K = String.IsNullOrEmpty(fbReader["aany_LL_PHASE_ANGLE_5K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_PHASE_ANGLE_5K"],
                    RL_PHASE_ANGLE_5K = String.IsNullOrEmpty(fbReader["aany_RL_PHASE_ANGLE_5K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_PHASE_ANGLE_5K"],
                    TR_PHASE_ANGLE_5K = String.IsNullOrEmpty(fbReader["aany_TR_PHASE_ANGLE_5K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_TR_PHASE_ANGLE_5K"],
                    LA_PHASE_ANGLE_250K = String.IsNullOrEmpty(fbReader["aany_LA_PHASE_ANGLE_250K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LA_PHASE_ANGLE_250K"],
                    RA_PHASE_ANGLE_250K = String.IsNullOrEmpty(fbReader["aany_RA_PHASE_ANGLE_250K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RA_PHASE_ANGLE_250K"],
                    LL_PHASE_ANGLE_250K = String.IsNullOrEmpty(fbReader["aany_LL_PHASE_ANGLE_250K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_PHASE_ANGLE_250K"],
                    RL_PHASE_ANGLE_250K = String.IsNullOrEmpty(fbReader["aany_RL_PHASE_ANGLE_250K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_PHASE_ANGLE_250K"],
                    TR_PHASE_ANGLE_250K = String.IsNullOrEmpty(fbReader["aany_TR_PHASE_ANGLE_250K"].ToString()) == true ? 0 : (Decimal)fbReader["aany_TR_PHASE_ANGLE_250K"],
                    DEVICE_SERIAL_NO = fbReader["aany_DEVICE_SERIAL_NO"].ToString(),
                    BWC_ECW_RATIO_STEP1 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_RATIO_STEP1"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_RATIO_STEP1"],
                    BWC_ECW_STEP1 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_STEP1"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_STEP1"],
                    BWC_WEIGHT_STEP1 = String.IsNullOrEmpty(fbReader["aany_BWC_WEIGHT_STEP1"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_WEIGHT_STEP1"],
                    BWC_ECW_RATIO_STEP2 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_RATIO_STEP2"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_RATIO_STEP2"],
                    BWC_ECW_STEP2 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_STEP2"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_STEP2"],
                    BWC_WEIGHT_STEP2 = String.IsNullOrEmpty(fbReader["aany_BWC_WEIGHT_STEP2"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_WEIGHT_STEP2"],
                    BWC_ECW_RATIO_STEP3 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_RATIO_STEP3"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_RATIO_STEP3"],
                    BWC_ECW_STEP3 = String.IsNullOrEmpty(fbReader["aany_BWC_ECW_STEP3"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_ECW_STEP3"],
                    BWC_WEIGHT_STEP3 = String.IsNullOrEmpty(fbReader["aany_BWC_WEIGHT_STEP3"].ToString()) == true ? 0 : (Decimal)fbReader["aany_BWC_WEIGHT_STEP3"],
                    PHASE_ANGLE_MIN = String.IsNullOrEmpty(fbReader["aany_PHASE_ANGLE_MIN"].ToString()) == true ? 0 : (Decimal)fbReader["aany_PHASE_ANGLE_MIN"],
                    PHASE_ANGLE_LOW = String.IsNullOrEmpty(fbReader["aany_PHASE_ANGLE_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_PHASE_ANGLE_LOW"],
                    PHASE_ANGLE_TOP = String.IsNullOrEmpty(fbReader["aany_PHASE_ANGLE_TOP"].ToString()) == true ? 0 : (Decimal)fbReader["aany_PHASE_ANGLE_TOP"],
                    PHASE_ANGLE_MAX = String.IsNullOrEmpty(fbReader["aany_PHASE_ANGLE_MAX"].ToString()) == true ? 0 : (Decimal)fbReader["aany_PHASE_ANGLE_MAX"],
                    WEIGHT2 = String.IsNullOrEmpty(fbReader["aany_WEIGHT2"].ToString()) == true ? 0 : (Decimal)fbReader["aany_WEIGHT2"],
                    ARM_CIR_STD = String.IsNullOrEmpty(fbReader["aany_ARM_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_ARM_CIR_STD"],
                    LEG_CIR_STD = String.IsNullOrEmpty(fbReader["aany_LEG_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LEG_CIR_STD"],
                    LA_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_LA_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LA_SLM_CIR"],
                    RA_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_RA_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RA_SLM_CIR"],
                    LL_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_LL_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_SLM_CIR"],
                    RL_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_RL_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_SLM_CIR"],
                    ARM_SLM_DIR_STD = String.IsNullOrEmpty(fbReader["aany_ARM_SLM_DIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_ARM_SLM_DIR_STD"],
                    LEG_SLM_DIR_STD = String.IsNullOrEmpty(fbReader["aany_LEG_SLM_DIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LEG_SLM_DIR_STD"],
                    LA_FAT_THIC = String.IsNullOrEmpty(fbReader["aany_LA_FAT_THIC"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LA_FAT_THIC"],
                    RA_FAT_THIC = String.IsNullOrEmpty(fbReader["aany_RA_FAT_THIC"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RA_FAT_THIC"],
                    LL_FAT_THIC = String.IsNullOrEmpty(fbReader["aany_LL_FAT_THIC"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_FAT_THIC"],
                    RL_FAT_THIC = String.IsNullOrEmpty(fbReader["aany_RL_FAT_THIC"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_FAT_THIC"],
                    ARM_FAT_THIC_STD = String.IsNullOrEmpty(fbReader["aany_ARM_FAT_THIC_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_ARM_FAT_THIC_STD"],
                    LEG_FAT_THIC_STD = String.IsNullOrEmpty(fbReader["aany_LEG_FAT_THIC_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LEG_FAT_THIC_STD"],
                    LC_CIR = String.IsNullOrEmpty(fbReader["aany_LC_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LC_CIR"],
                    RC_CIR = String.IsNullOrEmpty(fbReader["aany_RC_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RC_CIR"],
                    CALF_CIR_STD = String.IsNullOrEmpty(fbReader["aany_CALF_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CALF_CIR_STD"],
                    CALORY_LOW = String.IsNullOrEmpty(fbReader["aany_CALORY_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CALORY_LOW"],
                    CALORY_TOP = String.IsNullOrEmpty(fbReader["aany_CALORY_TOP"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CALORY_TOP"],
                    MVF_LOW = String.IsNullOrEmpty(fbReader["aany_MVF_LOW"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MVF_LOW"],
                    MVF_TOP = String.IsNullOrEmpty(fbReader["aany_MVF_TOP"].ToString()) == true ? 0 : (Decimal)fbReader["aany_MVF_TOP"],
                    WAIST_STD = String.IsNullOrEmpty(fbReader["aany_WAIST_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_WAIST_STD"],
                    SLM_WAIST = String.IsNullOrEmpty(fbReader["aany_SLM_WAIST"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_WAIST"],
                    SLM_WAIST_STD = String.IsNullOrEmpty(fbReader["aany_SLM_WAIST_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_SLM_WAIST_STD"],
                    FAT_WAITST = String.IsNullOrEmpty(fbReader["aany_FAT_WAITST"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FAT_WAITST"],
                    FAT_WAIST_STD = String.IsNullOrEmpty(fbReader["aany_FAT_WAIST_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_FAT_WAIST_STD"],
                    HIP_CIR_STD = String.IsNullOrEmpty(fbReader["aany_HIP_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_HIP_CIR_STD"],
                    LL_CALF_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_LL_CALF_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_CALF_SLM_CIR"],
                    RL_CALF_SLM_CIR = String.IsNullOrEmpty(fbReader["aany_RL_CALF_SLM_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_CALF_SLM_CIR"],
                    CALF_SLM_CIR_STD = String.IsNullOrEmpty(fbReader["aany_CALF_SLM_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CALF_SLM_CIR_STD"],
                    LL_CALF_FAT_CIR = String.IsNullOrEmpty(fbReader["aany_LL_CALF_FAT_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_LL_CALF_FAT_CIR"],
                    RL_CALF_FAT_CIR = String.IsNullOrEmpty(fbReader["aany_RL_CALF_FAT_CIR"].ToString()) == true ? 0 : (Decimal)fbReader["aany_RL_CALF_FAT_CIR"],
                    CALF_FAT_CIR_STD = String.IsNullOrEmpty(fbReader["aany_CALF_FAT_CIR_STD"].ToString()) == true ? 0 : (Decimal)fbReader["aany_CALF_FAT_CIR_STD"],
                    IS_APBOARD = fbReader["aany_Is_ApBoard"].ToString() == "1" ? true : false,
                    IsDel = fbReader["aany_IsDel"].ToString() == "1" ? true : false,

                    /*
                     * amem 회원기본기록정보
                     */
                    Member = new Orm.Member()
                    {
                        Id = (Int64)fbReader["amem_Id"],
                        MemberId = fbReader["amem_MemberId"].ToString(),
                        IdNumber = fbReader["amem_IdNumber"].ToString(),
                        Name = fbReader["amem_Name"].ToString(),
                        Birthday = fbReader["amem_Birthday"].ToString(),
                        Sex = fbReader["amem_Sex"].ToString(),
                        Height = (Decimal)fbReader["amem_Height"],
                        GroupName = fbReader["amem_GroupName"].ToString(),
                        Email = fbReader["amem_Email"].ToString(),
                        Phone = fbReader["amem_Phone"].ToString(),
                        StandardWeight = (Decimal)fbReader["amem_StandardWeight"],
                        Weight = (Decimal)fbReader["amem_Weight"],
                        GoalWeight = (Decimal)fbReader["amem_GoalWeight"],
                        GoalDate = fbReader["amem_GoalDate"].ToString(),
                        Priority = fbReader["amem_Priority"].ToString(),
                        JoinDate = fbReader["amem_JoinDate"].ToString(),
                        UpdateDate = fbReader["amem_UpdateDate"].ToString(),
                        PlayerGroup = fbReader["amem_PlayerGroup"].ToString(),
                        PlayerNumber = fbReader["amem_PlayerNumber"].ToString(),
                        PlayerPosition = fbReader["amem_PlayerPosition"].ToString(),
                        neis_hakyunyear = fbReader["amem_neis_hakyunyear"].ToString(),
                        neis_gwajungname = fbReader["amem_neis_gwajungname"].ToString(),
                        neis_gyeyualname = fbReader["amem_neis_gyeyualname"].ToString(),
                        neis_hakyun = fbReader["amem_neis_hakyun"].ToString(),
                        neis_hakgwaname = fbReader["amem_neis_hakgwaname"].ToString(),
                        neis_banname = fbReader["amem_neis_banname"].ToString(),
                        neis_bancode = fbReader["amem_neis_bancode"].ToString(),
                        neis_hakbunnumber = fbReader["amem_neis_hakbunnumber"].ToString(),
                        user_activity = (Int32)fbReader["amem_user_activity"],
                        ACCESSIONNUMBER = fbReader["amem_ACCESSIONNUMBER"].ToString(),
                        IsKgLb = fbReader["amem_IsKgLb"].ToString()
                    },

                    /*
                     * amac 측정기로그기록정보
                     */
                    Machine = new Orm.Machine()
                    {
                        Id = (Int64)fbReader["amac_Id"],
                        MachineCode = fbReader["amac_MachineCode"].ToString(),
                        REGIONCODE = fbReader["amac_REGIONCODE"].ToString(),
                        ApVersion = fbReader["amac_ApVersion"].ToString(),
                        Mode = fbReader["amac_Mode"].ToString(),
                        BcaMainSet = fbReader["amac_BcaMainSet"].ToString(),
                        DexMode = (Int32)fbReader["amac_DexMode"],
                        BmrMode = (Int32)fbReader["amac_BmrMode"],
                        IsKgLb = (Int32)fbReader["amac_IsKgLb"],
                        IsQrcode = (Int32)fbReader["amac_IsQrcode"],
                        IsPa = (Int32)fbReader["amac_IsPa"],
                        IsTotalScore = (Int32)fbReader["amac_IsTotalScore"],
                        Jnc7Who = (Int32)fbReader["amac_Jnc7Who"],
                        IsSecondPage = (Int32)fbReader["amac_IsSecondPage"]
                    },

                    /*
                     * abcm 체세포량기본기록정보
                     */
                    BodyCell = new Orm.BodyCell()
                    {
                        Id = (Int64)fbReader["abcm_Id"],
                        Value = (Decimal)fbReader["abcm_Value"],
                        ControlValue = (Int32)fbReader["abcm_ControlValue"],
                        Grade = (Int32)fbReader["abcm_Grade"],
                        BoundaryMin = (Decimal)fbReader["abcm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["abcm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["abcm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["abcm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["abcm_BoundaryStandard"]
                    },

                    /*
                     * ambf 체지방기본기록정보
                     */
                    BodyFatMass = new Orm.BodyFatMass()
                    {
                        Id = (Int64)fbReader["ambf_Id"],
                        Value = (Decimal)fbReader["ambf_Value"],
                        ControlValue = (Decimal)fbReader["ambf_ControlValue"],
                        Grade = (Int32)fbReader["ambf_Grade"],
                        ControlStep = (Int32)fbReader["ambf_ControlStep"],
                        PracticalTop = (Int32)fbReader["ambf_PracticalTop"],
                        PracticalUnder = (Int32)fbReader["ambf_PracticalUnder"],
                        BoundaryMin = (Decimal)fbReader["ambf_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["ambf_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["ambf_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["ambf_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["ambf_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["ambf_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["ambf_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["ambf_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["ambf_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["ambf_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["ambf_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["ambf_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["ambf_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["ambf_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["ambf_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["ambf_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["ambf_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["ambf_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["ambf_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["ambf_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["ambf_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["ambf_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["ambf_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["ambf_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["ambf_TrunkBoundaryStandard"]
                    },

                    /*
                     * ambfp 체지방비기본기록정보
                     */
                    BodyFatMassP = new Orm.BodyFatMassPercent()
                    {
                        Id = (Int64)fbReader["ambfp_Id"],
                        Value = (Decimal)fbReader["ambfp_Value"],
                        ControlValue = (Int32)fbReader["ambfp_ControlValue"],
                        Grade = (Int32)fbReader["ambfp_Grade"],
                        ArmLeftValue = (Decimal)fbReader["ambfp_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["ambfp_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["ambfp_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["ambfp_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["ambfp_TrunkValue"]
                    },

                    /*
                     * apbf 복부비만비기본기록정보
                     */
                    BodyFatRate = new Orm.BodyFatRate()
                    {
                        Id = (Int64)fbReader["apbf_Id"],
                        Value = (Decimal)fbReader["apbf_Value"],
                        ControlValue = (Int32)fbReader["apbf_ControlValue"],
                        Grade = (Int32)fbReader["apbf_Grade"],
                        TopmaxLimit = (Decimal)fbReader["apbf_TopmaxLimit"],
                        BoundaryMin = (Decimal)fbReader["apbf_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["apbf_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["apbf_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["apbf_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["apbf_BoundaryStandard"]
                    },

                    /*
                    * abmi BMI지수기본기록정보
                    */
                    BodyMassIdx = new Orm.BodyMassIndex()
                    {
                        Id = (Int64)fbReader["abmi_Id"],
                        Value = (Decimal)fbReader["abmi_Value"],
                        ControlValue = (Int32)fbReader["abmi_ControlValue"],
                        Grade = (Int32)fbReader["abmi_Grade"],
                        TopmaxLimit = (Decimal)fbReader["abmi_TopmaxLimit"],
                        BoundaryMin = (Decimal)fbReader["abmi_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["abmi_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["abmi_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["abmi_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["abmi_BoundaryStandard"]
                    },

                    /*
                     * aedm 부종기본기록정보
                     */
                    Edema = new Orm.Edema()
                    {
                        Id = (Int64)fbReader["aedm_Id"],
                        Value = (Decimal)fbReader["aedm_Value"],
                        ControlValue = (Int32)fbReader["aedm_ControlValue"],
                        Grade = (Int32)fbReader["aedm_Grade"],
                        GradeLow = (Int32)fbReader["aedm_GradeLow"],
                        GradeTop = (Int32)fbReader["aedm_GradeTop"],
                        BoundaryMin = (Decimal)fbReader["aedm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aedm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aedm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aedm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aedm_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aedm_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aedm_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["aedm_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aedm_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["aedm_TrunkValue"]
                    },

                    /*
                     * aedmf 수분부종기본기록정보
                     */
                    EdemaFluid = new Orm.EdemaFluid()
                    {
                        Id = (Int64)fbReader["aedmf_Id"],
                        Value = (Decimal)fbReader["aedmf_Value"],
                        ControlValue = (Int32)fbReader["aedmf_ControlValue"],
                        Grade = (Int32)fbReader["aedmf_Grade"],
                        ArmLeftValue = (Decimal)fbReader["aedmf_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aedmf_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["aedmf_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aedmf_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["aedmf_TrunkValue"]
                    },

                    /*
                     * aecf 세포외액기본기록정보
                     */
                    ExtCellFluid = new Orm.ExtraCellularFluid()
                    {
                        Id = (Int64)fbReader["aecf_Id"],
                        Value = (Decimal)fbReader["aecf_Value"],
                        ControlValue = (Int32)fbReader["aecf_ControlValue"],
                        Grade = (Int32)fbReader["aecf_Grade"],
                        BoundaryMin = (Decimal)fbReader["aecf_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aecf_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aecf_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aecf_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aecf_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aecf_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aecf_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["aecf_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aecf_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["aecf_TrunkValue"]
                    },

                    /*
                     * aecw 세포외수분기본기록정보
                     */
                    ExtCellWater = new Orm.ExtraCellularWater()
                    {
                        Id = (Int64)fbReader["aecw_Id"],
                        Value = (Decimal)fbReader["aecw_Value"],
                        ControlValue = (Int32)fbReader["aecw_ControlValue"],
                        Grade = (Int32)fbReader["aecw_Grade"],
                        BoundaryMin = (Decimal)fbReader["aecw_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aecw_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aecw_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aecw_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aecw_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aecw_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aecw_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["aecw_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["aecw_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["aecw_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["aecw_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["aecw_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["aecw_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aecw_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["aecw_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["aecw_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["aecw_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["aecw_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["aecw_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["aecw_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["aecw_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["aecw_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["aecw_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["aecw_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["aecw_TrunkBoundaryStandard"]
                    },

                    /*
                     * aimp 임피던스기본기록정보
                     */
                    Impedance = new Orm.Impedance()
                    {
                        Id = (Int64)fbReader["aimp_Id"],
                        LeftHand1k = (Int32)fbReader["aimp_LeftHand1k"],
                        LeftHand5k = (Int32)fbReader["aimp_LeftHand5k"],
                        LeftHand50k = (Int32)fbReader["aimp_LeftHand50k"],
                        LeftHand250k = (Int32)fbReader["aimp_LeftHand250k"],
                        LeftHand550k = (Int32)fbReader["aimp_LeftHand550k"],
                        LeftHand1m = (Int32)fbReader["aimp_LeftHand1m"],
                        RightHand1k = (Int32)fbReader["aimp_RightHand1k"],
                        RightHand5k = (Int32)fbReader["aimp_RightHand5k"],
                        RightHand50k = (Int32)fbReader["aimp_RightHand50k"],
                        RightHand250k = (Int32)fbReader["aimp_RightHand250k"],
                        RightHand550k = (Int32)fbReader["aimp_RightHand550k"],
                        RightHand1m = (Int32)fbReader["aimp_RightHand1m"],
                        LeftFoot1k = (Int32)fbReader["aimp_LeftFoot1k"],
                        LeftFoot5k = (Int32)fbReader["aimp_LeftFoot5k"],
                        LeftFoot50k = (Int32)fbReader["aimp_LeftFoot50k"],
                        LeftFoot250k = (Int32)fbReader["aimp_LeftFoot250k"],
                        LeftFoot550k = (Int32)fbReader["aimp_LeftFoot550k"],
                        LeftFoot1m = (Int32)fbReader["aimp_LeftFoot1m"],
                        RightFoot1k = (Int32)fbReader["aimp_RightFoot1k"],
                        RightFoot5k = (Int32)fbReader["aimp_RightFoot5k"],
                        RightFoot50k = (Int32)fbReader["aimp_RightFoot50k"],
                        RightFoot250k = (Int32)fbReader["aimp_RightFoot250k"],
                        RightFoot550k = (Int32)fbReader["aimp_RightFoot550k"],
                        RightFoot1m = (Int32)fbReader["aimp_RightFoot1m"],
                        Trunk1k = (Int32)fbReader["aimp_Trunk1k"],
                        Trunk5k = (Int32)fbReader["aimp_Trunk5k"],
                        Trunk50k = (Int32)fbReader["aimp_Trunk50k"],
                        Trunk250k = (Int32)fbReader["aimp_Trunk250k"],
                        Trunk550k = (Int32)fbReader["aimp_Trunk550k"],
                        Trunk1m = (Int32)fbReader["aimp_Trunk1m"]
                    },

                    /*
                     * aicf 세포내액기본기록정보
                     */
                    IntCellFluid = new Orm.IntraCellularFluid()
                    {
                        Id = (Int64)fbReader["aicf_Id"],
                        Value = (Decimal)fbReader["aicf_Value"],
                        ControlValue = (Int32)fbReader["aicf_ControlValue"],
                        Grade = (Int32)fbReader["aicf_Grade"],
                        BoundaryMin = (Decimal)fbReader["aicf_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aicf_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aicf_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aicf_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aicf_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aicf_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aicf_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["aicf_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aicf_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["aicf_TrunkValue"]
                    },

                    /*
                     * aicw 세포내수분기본기록정보
                     */
                    IntCellWater = new Orm.IntraCellularWater()
                    {
                        Id = (Int64)fbReader["aicw_Id"],
                        Value = (Decimal)fbReader["aicw_Value"],
                        ControlValue = (Int32)fbReader["aicw_ControlValue"],
                        Grade = (Int32)fbReader["aicw_Grade"],
                        BoundaryMin = (Decimal)fbReader["aicw_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aicw_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aicw_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aicw_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aicw_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aicw_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aicw_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["aicw_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["aicw_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["aicw_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["aicw_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["aicw_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["aicw_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aicw_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["aicw_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["aicw_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["aicw_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["aicw_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["aicw_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["aicw_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["aicw_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["aicw_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["aicw_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["aicw_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["aicw_TrunkBoundaryStandard"]
                    },

                    /*
                     * albm 제지방량기본기록정보
                     */
                    LeanBodyMass = new Orm.LeanBodyMass()
                    {
                        Id = (Int64)fbReader["albm_Id"],
                        Value = (Decimal)fbReader["albm_Value"],
                        ControlValue = (Decimal)fbReader["albm_ControlValue"],
                        Grade = (Int32)fbReader["albm_Grade"],
                        BoundaryMin = (Decimal)fbReader["albm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["albm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["albm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["albm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["albm_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["albm_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["albm_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["albm_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["albm_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["albm_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["albm_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["albm_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["albm_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["albm_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["albm_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["albm_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["albm_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["albm_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["albm_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["albm_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["albm_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["albm_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["albm_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["albm_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["albm_TrunkBoundaryStandard"]
                    },

                    /*
                     * albb 하체밸런스기본기록정보
                     */
                    LowBodyBal = new Orm.LowerBodyBalance()
                    {
                        Id = (Int64)fbReader["albb_Id"],
                        Value = (Decimal)fbReader["albb_Value"],
                        ControlValue = (Int32)fbReader["albb_ControlValue"],
                        Grade = (Int32)fbReader["albb_Grade"],
                        BoundaryMin = (Decimal)fbReader["albb_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["albb_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["albb_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["albb_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["albb_BoundaryStandard"]
                    },

                    /*
                     * amnl 무기질기본기록정보
                     */
                    Mineral = new Orm.Mineral()
                    {
                        Id = (Int64)fbReader["amnl_Id"],
                        Value = (Decimal)fbReader["amnl_Value"],
                        ControlValue = (Int32)fbReader["amnl_ControlValue"],
                        Grade = (Int32)fbReader["amnl_Grade"],
                        PracticalTop = (Int32)fbReader["amnl_PracticalTop"],
                        PracticalUnder = (Int32)fbReader["amnl_PracticalUnder"],
                        BoundaryMin = (Decimal)fbReader["amnl_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["amnl_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["amnl_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["amnl_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["amnl_BoundaryStandard"]
                    },

                    /*
                     * aslm 골격근량기본기록정보
                     */
                    MuscleMass = new Orm.MuscleMass()
                    {
                        Id = (Int64)fbReader["aslm_Id"],
                        Value = (Decimal)fbReader["aslm_Value"],
                        ControlValue = (Decimal)fbReader["aslm_ControlValue"],
                        Grade = (Int32)fbReader["aslm_Grade"],
                        BoundaryMin = (Decimal)fbReader["aslm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aslm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aslm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aslm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aslm_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aslm_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aslm_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["aslm_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["aslm_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["aslm_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["aslm_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["aslm_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["aslm_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aslm_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["aslm_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["aslm_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["aslm_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["aslm_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["aslm_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["aslm_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["aslm_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["aslm_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["aslm_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["aslm_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["aslm_TrunkBoundaryStandard"]
                    },

                    /*
                     * aslmw 골격근현재무게기본기록정보
                     */
                    MuscleMassWT = new Orm.MuscleMassCurrWT()
                    {
                        Id = (Int64)fbReader["aslmw_Id"],
                        BoundaryMin = (Decimal)fbReader["aslmw_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aslmw_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aslmw_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aslmw_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aslmw_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["aslmw_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aslmw_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["aslmw_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["aslmw_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["aslmw_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["aslmw_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["aslmw_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["aslmw_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aslmw_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["aslmw_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["aslmw_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["aslmw_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["aslmw_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["aslmw_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["aslmw_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["aslmw_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["aslmw_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["aslmw_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["aslmw_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["aslmw_TrunkBoundaryStandard"]
                    },

                    /*
                     * aslmp 골격근률기본기록정보
                     */
                    MuscleMassP = new Orm.MuscleMassPercent()
                    {
                        Id = (Int64)fbReader["aslmp_Id"],
                        Value = (Decimal)fbReader["aslmp_Value"],
                        ControlValue = (Int32)fbReader["aslmp_ControlValue"],
                        Grade = (Int32)fbReader["aslmp_Grade"],
                        ArmLeftValue = (Decimal)fbReader["aslmp_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["aslmp_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["aslmp_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["aslmp_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["aslmp_TrunkValue"]
                    },

                    /*
                     * apa 위상각기본기록정보
                     */
                    PhaseAngle = new Orm.PhaseAngle()
                    {
                        Id = (Int64)fbReader["apa_Id"],
                        RightHandLeftHand5K = (Int32)fbReader["apa_RightHandLeftHand5K"],
                        RightHandLeftHand50K = (Int32)fbReader["apa_RightHandLeftHand50K"],
                        RightHandLeftHand250K = (Int32)fbReader["apa_RightHandLeftHand250K"],
                        LeftHandLeftFoot5K = (Int32)fbReader["apa_LeftHandLeftFoot5K"],
                        LeftHandLeftFoot50K = (Int32)fbReader["apa_LeftHandLeftFoot50K"],
                        LeftHandLeftFoot250K = (Int32)fbReader["apa_LeftHandLeftFoot250K"],
                        RightHandRightFoot5K = (Int32)fbReader["apa_RightHandRightFoot5K"],
                        RightHandRightFoot50K = (Int32)fbReader["apa_RightHandRightFoot50K"],
                        RightHandRightFoot250K = (Int32)fbReader["apa_RightHandRightFoot250K"],
                        RightFootLeftFoot5K = (Int32)fbReader["apa_RightFootLeftFoot5K"],
                        RightFootLeftFoot50K = (Int32)fbReader["apa_RightFootLeftFoot50K"],
                        RightFootLeftFoot250K = (Int32)fbReader["apa_RightFootLeftFoot250K"]
                    },

                    /*
                     * aprs 혈압기본기록정보
                     */
                    Pressure = new Orm.Pressure()
                    {
                        Id = (Int64)fbReader["aprs_Id"],
                        Pulse = (Int32)fbReader["aprs_Pulse"],
                        PressureRateProduct = (Int32)fbReader["aprs_PressureRateProduct"],
                        LeftSystolicPressure = (Int32)fbReader["aprs_LeftSystolicPressure"],
                        LeftDiastolicPressure = (Int32)fbReader["aprs_LeftDiastolicPressure"],
                        LeftMeanPressure = (Int32)fbReader["aprs_LeftMeanPressure"],
                        RightSystolicPressure = (Int32)fbReader["aprs_RightSystolicPressure"],
                        RightDiastolicPressure = (Int32)fbReader["aprs_RightDiastolicPressure"],
                        RightMeanPressure = (Int32)fbReader["aprs_RightMeanPressure"]
                    },

                    /*
                     * aprt 단백질기본기록정보
                     */
                    Protein = new Orm.Protein()
                    {
                        Id = (Int64)fbReader["aprt_Id"],
                        Value = (Decimal)fbReader["aprt_Value"],
                        ControlValue = (Int32)fbReader["aprt_ControlValue"],
                        Grade = (Int32)fbReader["aprt_Grade"],
                        PracticalTop = (Int32)fbReader["aprt_PracticalTop"],
                        PracticalUnder = (Int32)fbReader["aprt_PracticalUnder"],
                        BoundaryMin = (Decimal)fbReader["aprt_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aprt_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aprt_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aprt_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aprt_BoundaryStandard"]
                    },

                    /*
                     * arct 리액턴스기본기록정보
                     */
                    Reactance = new Orm.Reactance()
                    {
                        Id = (Int64)fbReader["arct_Id"],
                        LeftHand1k = (Int32)fbReader["arct_LeftHand1k"],
                        LeftHand5k = (Int32)fbReader["arct_LeftHand5k"],
                        LeftHand50k = (Int32)fbReader["arct_LeftHand50k"],
                        LeftHand250k = (Int32)fbReader["arct_LeftHand250k"],
                        LeftHand550k = (Int32)fbReader["arct_LeftHand550k"],
                        LeftHand1m = (Int32)fbReader["arct_LeftHand1m"],
                        RightHand1k = (Int32)fbReader["arct_RightHand1k"],
                        RightHand5k = (Int32)fbReader["arct_RightHand5k"],
                        RightHand50k = (Int32)fbReader["arct_RightHand50k"],
                        RightHand250k = (Int32)fbReader["arct_RightHand250k"],
                        RightHand550k = (Int32)fbReader["arct_RightHand550k"],
                        RightHand1m = (Int32)fbReader["arct_RightHand1m"],
                        LeftFoot1k = (Int32)fbReader["arct_LeftFoot1k"],
                        LeftFoot5k = (Int32)fbReader["arct_LeftFoot5k"],
                        LeftFoot50k = (Int32)fbReader["arct_LeftFoot50k"],
                        LeftFoot250k = (Int32)fbReader["arct_LeftFoot250k"],
                        LeftFoot550k = (Int32)fbReader["arct_LeftFoot550k"],
                        LeftFoot1m = (Int32)fbReader["arct_LeftFoot1m"],
                        RightFoot1k = (Int32)fbReader["arct_RightFoot1k"],
                        RightFoot5k = (Int32)fbReader["arct_RightFoot5k"],
                        RightFoot50k = (Int32)fbReader["arct_RightFoot50k"],
                        RightFoot250k = (Int32)fbReader["arct_RightFoot250k"],
                        RightFoot550k = (Int32)fbReader["arct_RightFoot550k"],
                        RightFoot1m = (Int32)fbReader["arct_RightFoot1m"],
                        Trunk1k = (Int32)fbReader["arct_Trunk1k"],
                        Trunk5k = (Int32)fbReader["arct_Trunk5k"],
                        Trunk50k = (Int32)fbReader["arct_Trunk50k"],
                        Trunk250k = (Int32)fbReader["arct_Trunk250k"],
                        Trunk550k = (Int32)fbReader["arct_Trunk550k"],
                        Trunk1m = (Int32)fbReader["arct_Trunk1m"]
                    },

                    /*
                     * asmm 골격근량기본기록정보
                     */
                    SkelMusMass = new Orm.SkeletalMuscleMass()
                    {
                        Id = (Int64)fbReader["asmm_Id"],
                        Value = (Decimal)fbReader["asmm_Value"],
                        ControlValue = (Int32)fbReader["asmm_ControlValue"],
                        Grade = (Int32)fbReader["asmm_Grade"],
                        BoundaryMin = (Decimal)fbReader["asmm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["asmm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["asmm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["asmm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["asmm_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["asmm_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["asmm_ArmRightValue"],
                        LegLeftValue = (Decimal)fbReader["asmm_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["asmm_LegRightValue"],
                        TrunkValue = (Decimal)fbReader["asmm_TrunkValue"]
                    },

                    /*
                     * asfm 피하지방량기본기록정보
                     */
                    SubcuFatMass = new Orm.SubcutaneousFatMass()
                    {
                        Id = (Int64)fbReader["asfm_Id"],
                        Value = (Decimal)fbReader["asfm_Value"],
                        ControlValue = (Int32)fbReader["asfm_ControlValue"],
                        Grade = (Int32)fbReader["asfm_Grade"],
                        BoundaryMin = (Decimal)fbReader["asfm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["asfm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["asfm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["asfm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["asfm_BoundaryStandard"]
                    },

                    /*
                     * atbw 체수분기본기록정보
                     */
                    TotBodyWater = new Orm.TotalBodyWater()
                    {
                        Id = (Int64)fbReader["atbw_Id"],
                        Value = (Decimal)fbReader["atbw_Value"],
                        ControlValue = (Int32)fbReader["atbw_ControlValue"],
                        Grade = (Int32)fbReader["atbw_Grade"],
                        PracticalTop = (Int32)fbReader["atbw_PracticalTop"],
                        PracticalUnder = (Int32)fbReader["atbw_PracticalUnder"],
                        BoundaryMin = (Decimal)fbReader["atbw_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["atbw_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["atbw_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["atbw_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["atbw_BoundaryStandard"],
                        ArmLeftValue = (Decimal)fbReader["atbw_ArmLeftValue"],
                        ArmRightValue = (Decimal)fbReader["atbw_ArmRightValue"],
                        ArmBoundaryMin = (Decimal)fbReader["atbw_ArmBoundaryMin"],
                        ArmBoundaryMax = (Decimal)fbReader["atbw_ArmBoundaryMax"],
                        ArmBoundaryLow = (Decimal)fbReader["atbw_ArmBoundaryLow"],
                        ArmBoundaryTop = (Decimal)fbReader["atbw_ArmBoundaryTop"],
                        ArmBoundaryStandard = (Decimal)fbReader["atbw_ArmBoundaryStandard"],
                        LegLeftValue = (Decimal)fbReader["atbw_LegLeftValue"],
                        LegRightValue = (Decimal)fbReader["atbw_LegRightValue"],
                        LegBoundaryMin = (Decimal)fbReader["atbw_LegBoundaryMin"],
                        LegBoundaryMax = (Decimal)fbReader["atbw_LegBoundaryMax"],
                        LegBoundaryLow = (Decimal)fbReader["atbw_LegBoundaryLow"],
                        LegBoundaryTop = (Decimal)fbReader["atbw_LegBoundaryTop"],
                        LegBoundaryStandard = (Decimal)fbReader["atbw_LegBoundaryStandard"],
                        TrunkValue = (Decimal)fbReader["atbw_TrunkValue"],
                        TrunkBoundaryMin = (Decimal)fbReader["atbw_TrunkBoundaryMin"],
                        TrunkBoundaryMax = (Decimal)fbReader["atbw_TrunkBoundaryMax"],
                        TrunkBoundaryLow = (Decimal)fbReader["atbw_TrunkBoundaryLow"],
                        TrunkBoundaryTop = (Decimal)fbReader["atbw_TrunkBoundaryTop"],
                        TrunkBoundaryStandard = (Decimal)fbReader["atbw_TrunkBoundaryStandard"]
                    },

                    /*
                     * aubb 상체밸런스기본기록정보
                     */
                    UppBodyBal = new Orm.UpperBodyBalance()
                    {
                        Id = (Int64)fbReader["aubb_Id"],
                        Value = (Decimal)fbReader["aubb_Value"],
                        ControlValue = (Int32)fbReader["aubb_ControlValue"],
                        Grade = (Int32)fbReader["aubb_Grade"],
                        BoundaryMin = (Decimal)fbReader["aubb_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["aubb_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["aubb_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["aubb_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["aubb_BoundaryStandard"]
                    },

                    /*
                     * amvf 내장지방레벨기본기록정보
                     */
                    VisceralFat = new Orm.VisceralFat()
                    {
                        Id = (Int64)fbReader["amvf_Id"],
                        Value = (Decimal)fbReader["amvf_Value"],
                        ControlValue = (Int32)fbReader["amvf_ControlValue"],
                        Grade = (Int32)fbReader["amvf_Grade"],
                        BoundaryMin = (Decimal)fbReader["amvf_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["amvf_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["amvf_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["amvf_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["amvf_BoundaryStandard"]
                    },

                    /*
                     * avfa 내장지방면적기본기록정보
                     */
                    VisFatArea = new Orm.VisceralFatArea()
                    {
                        Id = (Int64)fbReader["avfa_Id"],
                        Value = (Decimal)fbReader["avfa_Value"],
                        ControlValue = (Int32)fbReader["avfa_ControlValue"],
                        Grade = (Int32)fbReader["avfa_Grade"],
                        BoundaryMin = (Decimal)fbReader["avfa_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["avfa_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["avfa_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["avfa_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["avfa_BoundaryStandard"]
                    },

                    /*
                     * avsr 내장지방비기본기록정보
                     */
                    VisFatRatio = new Orm.VisceralFatRatio()
                    {
                        Id = (Int64)fbReader["avsr_Id"],
                        Value = (Decimal)fbReader["avsr_Value"],
                        ControlValue = (Int32)fbReader["avsr_ControlValue"],
                        Grade = (Int32)fbReader["avsr_Grade"],
                        BoundaryMin = (Decimal)fbReader["avsr_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["avsr_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["avsr_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["avsr_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["avsr_BoundaryStandard"]
                    },

                    /*
                     * awhr 복부지방분포기본기록정보
                     */
                    WaistHipRatio = new Orm.WaistHipRatio()
                    {
                        Id = (Int64)fbReader["awhr_Id"],
                        Value = (Decimal)fbReader["awhr_Value"],
                        ControlValue = (Int32)fbReader["awhr_ControlValue"],
                        Grade = (Int32)fbReader["awhr_Grade"],
                        Level = (Int32)fbReader["awhr_Level"],
                        Type = (Int32)fbReader["awhr_Type"],
                        BoundaryMin = (Decimal)fbReader["awhr_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["awhr_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["awhr_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["awhr_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["awhr_BoundaryStandard"]
                    },

                    /*
                     * awgt 체중기본기록정보
                     */
                    Weight = new Orm.Weight()
                    {
                        Id = (Int64)fbReader["awgt_Id"],
                        Value = (Decimal)fbReader["awgt_Value"],
                        ControlValue = (Decimal)fbReader["awgt_ControlValue"],
                        WeightRecommend = (Decimal)fbReader["awgt_WeightRecommend"],
                        Grade = (Int32)fbReader["awgt_Grade"],
                        BoundaryMin = (Decimal)fbReader["awgt_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["awgt_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["awgt_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["awgt_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["awgt_BoundaryStandard"],
                        CLOTHWEIGHT = (Decimal)fbReader["awgt_CLOTHWEIGHT"]
                    },

                    /*
                     * arhr 로러지수기본기록정보
                     */
                    Rohrer = new Orm.Rohrer()
                    {
                        Id = (Int64)fbReader["arhr_Id"],
                        Value = (Decimal)fbReader["arhr_Value"],
                        TopMaxLimit = (Decimal)fbReader["arhr_TopMaxLimit"],
                        BoundaryMin = (Decimal)fbReader["arhr_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["arhr_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["arhr_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["arhr_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["arhr_BoundaryStandard"]
                    },

                    /*
                     * atlbm 체수분/제지방량기본기록정보
                     */
                    TbwLbm = new Orm.TotalBodyWaterLeanBodyMass()
                    {
                        Id = (Int64)fbReader["atlbm_Id"],
                        Value = (Decimal)fbReader["atlbm_Value"],
                        BoundaryMin = (Decimal)fbReader["atlbm_BoundaryMin"],
                        BoundaryMax = (Decimal)fbReader["atlbm_BoundaryMax"],
                        BoundaryLow = (Decimal)fbReader["atlbm_BoundaryLow"],
                        BoundaryTop = (Decimal)fbReader["atlbm_BoundaryTop"],
                        BoundaryStandard = (Decimal)fbReader["atlbm_BoundaryStandard"]
                    }
                };

            }
            catch (Exception ex)
            {
                // Logs the exception with this method's signature text. The log entry is the only
                // place that records which column or cast broke the row.
                Logger.Instance.WriteLogInfo("AnalysisReaderToClass(FbDataReader fbReader)", ex.ToString());
                // Keeps the null result explicit; res stayed null because the initializer never
                // completed.
                res = null;
            }
            // Returns a complete Analysis graph or null; partly built graphs are never returned.
            return res;
        }

        /// <summary>
        /// 회원번호/측정일자 리스트를 리턴한다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public List<Orm.FoodKorUserData> FoodKorUserDataReaderToClassList(FbDataReader fbReader)
        {
            // The list starts empty and is returned as is when there are no rows.
            List<Orm.FoodKorUserData> list = new List<Orm.FoodKorUserData>();
            // Loops until Read returns false. Read errors propagate, while mapping errors become
            // nulls through FoodKorUserReaderToClass.
            while (fbReader.Read())
            {
                // The per-row method has a slightly different name, FoodKorUserReaderToClass,
                // without "Data". A failed row is still added, as null.
                list.Add(FoodKorUserReaderToClass(fbReader));
            }
            // Returns one entry per row read, nulls included; the reader is left open.
            return list;
        }

        /// <summary>
        /// 회원번호/측정일자 리스트를 리턴한다.
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public Orm.FoodKorUserData FoodKorUserReaderToClass(FbDataReader fbReader)
        {
            // Starts as null so that a failure yields null.
            Orm.FoodKorUserData food = null;
            // The try makes any column failure return null instead of throwing to the list method.
            try
            {
                // Only u_id is unboxed, as Int64; the other 15 fields go through ToString, so a
                // NULL becomes "" instead of an error. Numeric columns such as u_totCalory
                // therefore arrive as text, formatted by the current culture: a decimal 1234.5 may
                // read "1234.5" or "1234,5". In practice the row fails only on u_id or a missing
                // column name.
                food = new Orm.FoodKorUserData()
                {
                    u_id = (Int64)fbReader["u_id"],
                    u_memberid = fbReader["u_memberid"].ToString(),
                    u_stddate = fbReader["u_stddate"].ToString(),
                    u_data = fbReader["u_data"].ToString(),
                    u_subCalory = fbReader["u_subCalory"].ToString(),
                    u_totCalory = fbReader["u_totCalory"].ToString(),
                    u_foodCal = fbReader["u_foodCal"].ToString(),
                    u_actionValue = fbReader["u_actionValue"].ToString(),
                    u_dayNeedCal = fbReader["u_dayNeedCal"].ToString(),
                    u_targetCtrl = fbReader["u_targetCtrl"].ToString(),
                    u_targetTerm = fbReader["u_targetTerm"].ToString(),
                    u_exercise = fbReader["u_exercise"].ToString(),
                    u_food = fbReader["u_food"].ToString(),
                    u_targetCal = fbReader["u_targetCal"].ToString(),
                    u_action = fbReader["u_action"].ToString(),
                    u_ctrlCalory = fbReader["u_ctrlCalory"].ToString()
                };
            }
            catch (Exception ex)
            {
                // Logs with this method's own signature text, which differs from the list method's
                // name; search the log by "FoodKorUserReaderToClass".
                Logger.Instance.WriteLogInfo("FoodKorUserReaderToClass(FbDataReader fbReader)", ex.ToString());
                // Keeps null as the failure result, matching the other mappers.
                food = null;
            }
            // Returns a FoodKorUserData or null.
            return food;
        }

        /// <summary>
        /// 간략 조회용
        /// </summary>
        /// <param name="fbReader"></param>
        /// <returns></returns>
        public List<Orm.Meta> MetaDataReaderToClassList(FbDataReader fbReader)
        {
            // The list starts empty. This context declares no DbSet for Meta, so Meta objects are
            // produced only through this reader path.
            List<Orm.Meta> list = new List<Orm.Meta>();
            // The loop body is a single unbraced statement. As in the other list mappers, a failed
            // row is added as null and Read errors propagate.
            while (fbReader.Read())
                list.Add(MetaReaderToClass(fbReader));
            // Returns one element per row, nulls included, with the reader still open.
            return list;
        }

        /// <summary>
        /// Builds a Meta from unprefixed column names that match a subset of the aany_ fields
        /// without their prefix, so it suits a query on the analysis table alone rather than the
        /// wide joined row. None of its numeric fields has a null guard. MEMBERID is read in upper
        /// case, while the other names, such as AnalysisDate, are mixed case.
        /// </summary>
        public Orm.Meta MetaReaderToClass(FbDataReader fbReader)
        {
            // Starts as null so that a failed row returns null.
            Orm.Meta met = null;
            // The try spans all 35 assignments; one bad column discards the whole Meta.
            try
            {
                // Age, BasalMetabolicRate, the Vfa and Bmr year values, TotalScore and the Kiko
                // sizes are unboxed as Int32, while Height, Fat, FatLow, FatTop and similar fields
                // are unboxed as Decimal. A NULL in any of them, including columns
                // AnalysisReaderToClass treats with a guard, throws and makes the row null. Only
                // the text fields, such as FatXY and KikoFatXy, tolerate NULL, as "".
                met = new Orm.Meta
                {
                    MemberId                = fbReader["MEMBERID"].ToString(),
                    StdDate                 = fbReader["STDDATE"].ToString(),
                    AnalysisDate            = fbReader["AnalysisDate"].ToString(),
                    IdNumber                = fbReader["IdNumber"].ToString(),
                    Gender                  = fbReader["Gender"].ToString(),
                    Age                     = (Int32)fbReader["Age"],
                    Height                  = (Decimal)fbReader["Height"],
                    Fat                     = (Decimal)fbReader["Fat"],
                    FatLow                  = (Decimal)fbReader["FatLow"],
                    FatTop                  = (Decimal)fbReader["FatTop"],
                    BasalMetabolicRate      = (Int32)fbReader["BasalMetabolicRate"],
                    ImpedanceQuantity       = (Int32)fbReader["ImpedanceQuantity"],
                    PhaseangleQuantity      = (Decimal)fbReader["PhaseangleQuantity"],
                    FatType                 = (Int32)fbReader["FatType"],
                    FatXY                   = fbReader["FatXY"].ToString(),
                    BodyAge                 = (Int32)fbReader["BodyAge"],
                    Calory                  = (Int32)fbReader["Calory"],
                    BeautyWeight            = (Decimal)fbReader["BeautyWeight"],
                    ControlGuideForMe       = (Int32)fbReader["ControlGuideForMe"],
                    WeekTimeForCalory       = (Int32)fbReader["WeekTimeForCalory"],
                    WaistMeasurement        = (Decimal)fbReader["WaistMeasurement"],
                    Vfa05Year               = (Int32)fbReader["Vfa05Year"],
                    Vfa10Year               = (Int32)fbReader["Vfa10Year"],
                    Vfa15Year               = (Int32)fbReader["Vfa15Year"],
                    Vfa20Year               = (Int32)fbReader["Vfa20Year"],
                    Bmr05Year               = (Int32)fbReader["Bmr05Year"],
                    Bmr10Year               = (Int32)fbReader["Bmr10Year"],
                    Bmr15Year               = (Int32)fbReader["Bmr15Year"],
                    Bmr20Year               = (Int32)fbReader["Bmr20Year"],
                    TotalScore              = (Int32)fbReader["TotalScore"],
                    KikoKidsState           = (Int32)fbReader["KikoKidsState"],
                    KikoFatXy               = fbReader["KikoFatXy"].ToString(),
                    WeightForKiko           = (Int32)fbReader["WeightForKiko"],
                    HeightForKiko           = (Int32)fbReader["HeightForKiko"],
                    TargetToControl         = (Decimal)fbReader["TargetToControl"]
                };
            }
            catch (Exception ex)
            {
                // Logs with the signature text "MetaReaderToClass(FbDataReader fbReader)" and the
                // full exception string; nothing is rethrown.
                Logger.Instance.WriteLogInfo("MetaReaderToClass(FbDataReader fbReader)", ex.ToString());
                // Keeps null as the failure result; met was never assigned, because the
                // initializer did not complete.
                met = null;
            }
            // Returns a complete Meta or null.
            return met;
        }
    }
}
