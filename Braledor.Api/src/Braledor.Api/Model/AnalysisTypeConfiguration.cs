/*
 * Maps the Analysis entity onto the AANY table for Entity Framework 6 code-first, using the fluent
 * configuration API rather than attributes on the entity. The single constructor names the table
 * and declares Id as a database-generated key. It then gives each remaining property an explicit
 * column name plus either a VARCHAR type with a length cap or a decimal precision and scale. The
 * settings are only recorded here and take effect when Entity Framework builds its model from this
 * configuration. Any exception raised while recording them is written to the log and is not
 * rethrown.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using Braledor.Api.RemoteDB;

namespace Braledor.Api.Model
{
    /// <summary>
    /// Deriving from EntityTypeConfiguration&lt;Analysis&gt; binds every lambda below to the
    /// Analysis type, so each Property(e =&gt; ...) expression must select a property of Analysis.
    /// The property's CLR type decides which configuration methods are available: the two-argument
    /// HasPrecision exists only for decimal members, and HasMaxLength only for strings. Changing a
    /// property's type on Analysis therefore changes which of these calls will compile.
    /// </summary>
    public class AnalysisTypeConfiguration : EntityTypeConfiguration<Analysis>
    {
        /// <summary>
        /// The constructor does all the work, so creating an instance is enough to carry the whole
        /// mapping. HasPrecision(p, s) allows p digits in total, of which s follow the decimal
        /// point, leaving p − s before it. Worked ranges: (4,3) spans up to 9.999, (5,2) up to
        /// 999.99, (4,1) up to 999.9, (4,2) up to 99.99, (3,1) up to 99.9, (3,2) up to 9.99 and
        /// (2,1) up to 9.9. The whole-number settings (4,0), (3,0) and (2,0) reach 9999, 999 and
        /// 99. To allow larger values, p must rise, not only s.
        /// </summary>
        public AnalysisTypeConfiguration()
        {
            // Every fluent call sits inside this try. If one of them throws, the calls after it
            // never run, while those before it stay recorded. The catch then swallows the
            // exception and the constructor returns normally, so the caller receives an object
            // holding only part of the mapping, with nothing but the log entry to show it. A new
            // property mapping added inside this block is logged the same way if it fails.
            try
            {
                // The table name is given explicitly, so renaming the Analysis class does not move
                // the data. Likewise, every HasColumnName below repeats the property's own name,
                // which pins the column: renaming a C# property leaves its column unchanged, and
                // renaming a column needs only the string edited. For strings, HasColumnType fixes
                // the store type as VARCHAR and HasMaxLength caps it. For example, MEMBERID and
                // IdNumber hold at most 50 characters, STDDATE and AnalysisDate 14, Gender 20,
                // DEVICE_SERIAL_NO 30, KikoFatXy 3 and FatXY 2.
                ToTable("AANY");
                // Id is the sole primary key. Its Property mapping below adds
                // DatabaseGeneratedOption.Identity, so on insert Entity Framework leaves Id out of
                // the INSERT statement and lets the database assign the value. It then reads the
                // new value back into the entity after SaveChanges. Any value the code sets on a
                // new Analysis before saving is not sent to the database.
                HasKey(e => e.Id);
                //Id / MEMBERID / STDDATE / PrintFormat / AnalysisDate / IdNumber / Gender / Height / Fat / FatLow / FatTop / PhaseangleQuantity /
                //FatXY / BeautyWeight / WaistMeasurement / KikoFatXy / TargetToControl / BONE_MASS / BONE_DENSITY / BONE_DENSITY_T / BONE_DENSITY_Z /
                //BONE_DENSITY_HIP / BONE_DENSITY_T_HIP / BONE_DENSITY_Z_HIP / BONE_DENSITY_LUMBAR / BONE_DENSITY_T_LUMBAR / BONE_DENSITY_Z_LUMBAR /
                //BONE_DENSITY_FEMOR / BONE_DENSITY_T_FEMOR / BONE_DENSITY_Z_FEMOR / BONE_DENSITY_T_TOTAL / ASMI / ASMI_Z / ASMI_LOW / ASMI_TOP / SMI /
                //SMI_LOW / SMI_TOP / FFMI / FFMI_LOW / FFMI_TOP / MONTH_VALUE / BODY_TYPE_27 / BCM_MIN / BCM_MAX / FMI / FMI_MIN / FMI_LOW / FMI_HIG /
                //FMI_MAX / SOFT_TISSUE_MINERAL / SOFT_TISSUE_MINERAL_LOW / SOFT_TISSUE_MINERAL_HIG / BONE_MINERAL / BONE_MINERAL_LOW / BONE_MINERAL_HIG /
                //FFMI_MIN / FFMI_MAX / MINERAL2 / MINERAL2_MIN / MINERAL2_MAX / SLM_LT_ARM_STD_PERCENT / SLM_RT_ARM_STD_PERCENT / SLM_TR_STD_PERCENT /
                //SLM_LT_LEG_STD_PERCENT / SLM_RT_LEG_STD_PERCENT / CHILD_GROWTH_SCORE / ASM / AMC / LA_PHASE_ANGLE_50K / RA_PHASE_ANGLE_50K / LL_PHASE_ANGLE_50K /
                //RL_PHASE_ANGLE_50K / TR_PHASE_ANGLE_50K / LA_PHASE_ANGLE_5K / RA_PHASE_ANGLE_5K / LL_PHASE_ANGLE_5K / RL_PHASE_ANGLE_5K / TR_PHASE_ANGLE_5K /
                //LA_PHASE_ANGLE_250K / RA_PHASE_ANGLE_250K / LL_PHASE_ANGLE_250K / RL_PHASE_ANGLE_250K / TR_PHASE_ANGLE_250K / DEVICE_SERIAL_NO /
                //BWC_ECW_RATIO_STEP1 / BWC_ECW_STEP1 / BWC_WEIGHT_STEP1 / BWC_ECW_RATIO_STEP2 / BWC_ECW_STEP2 / BWC_WEIGHT_STEP2 / BWC_ECW_RATIO_STEP3 /
                //BWC_ECW_STEP3 / BWC_WEIGHT_STEP3 / PHASE_ANGLE_MIN / PHASE_ANGLE_LOW / PHASE_ANGLE_TOP / PHASE_ANGLE_MAX / WEIGHT2
                //ARM_CIR_STD / LEG_CIR_STD / LA_SLM_CIR / RA_SLM_CIR / LL_SLM_CIR / RL_SLM_CIR / ARM_SLM_DIR_STD / LEG_SLM_DIR_STD /
                //LA_FAT_THIC / RA_FAT_THIC / LL_FAT_THIC / RL_FAT_THIC / ARM_FAT_THIC_STD / LEG_FAT_THIC_STD / LC_CIR / RC_CIR / CALF_CIR_STD / 
                //CALORY_LOW / CALORY_TOP / MVF_LOW / MVF_TOP / WAIST_STD / SLM_WAIST / SLM_WAIST_STD / FAT_WAITST / FAT_WAIST_STD / HIP_CIR_STD / 
                //LL_CALF_SLM_CIR / RL_CALF_SLM_CIR / CALF_SLM_CIR_STD / LL_CALF_FAT_CIR / RL_CALF_FAT_CIR / CALF_FAT_CIR_STD

                //ANALYSIS PK ID, select, insert, update, delete
                
                Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
                //USER* 키
                Property(e => e.MEMBERID).HasColumnName("MEMBERID").HasColumnType("VARCHAR").HasMaxLength(50);
                //인바디 분석일
                Property(e => e.STDDATE).HasColumnName("STDDATE").HasColumnType("VARCHAR").HasMaxLength(14);
                //측정 시간
                Property(e => e.PrintFormat).HasColumnName("PrintFormat").HasColumnType("VARCHAR").HasMaxLength(50);
                //서버등록 시간
                Property(e => e.AnalysisDate).HasColumnName("AnalysisDate").HasColumnType("VARCHAR").HasMaxLength(14);
                //주민등록 번호
                Property(e => e.IdNumber).HasColumnName("IdNumber").HasColumnType("VARCHAR").HasMaxLength(50);
                //성별
                Property(e => e.Gender).HasColumnName("Gender").HasColumnType("VARCHAR").HasMaxLength(20);
                //신장
                Property(e => e.Height).HasColumnName("Height").HasPrecision(4, 3);
                //체지방량
                Property(e => e.Fat).HasColumnName("Fat").HasPrecision(4, 3);
                //체지방고
                Property(e => e.FatLow).HasColumnName("FatLow").HasPrecision(4, 3);
                //체지방상
                Property(e => e.FatTop).HasColumnName("FatTop").HasPrecision(4, 3);
                //위상각(50K)
                Property(e => e.PhaseangleQuantity).HasColumnName("PhaseangleQuantity").HasPrecision(4, 3);
                //체지방량X 체지방량Y
                Property(e => e.FatXY).HasColumnName("FatXY").HasColumnType("VARCHAR").HasMaxLength(2);
                //비만체중
                Property(e => e.BeautyWeight).HasColumnName("BeautyWeight").HasPrecision(4, 3);
                //허리둘레
                Property(e => e.WaistMeasurement).HasColumnName("WaistMeasurement").HasPrecision(4, 3);
                //키코진단
                Property(e => e.KikoFatXy).HasColumnName("KikoFatXy").HasColumnType("VARCHAR").HasMaxLength(3);
                //목표체중조절량
                Property(e => e.TargetToControl).HasColumnName("TargetToControl").HasPrecision(4, 3);
                //골무기질량
                Property(e => e.BONE_MASS).HasColumnName("BONE_MASS").HasPrecision(4, 3);
                //골밀도
                Property(e => e.BONE_DENSITY).HasColumnName("BONE_DENSITY").HasPrecision(4, 3);
                //골밀도(T)
                Property(e => e.BONE_DENSITY_T).HasColumnName("BONE_DENSITY_T").HasPrecision(4, 3);
                //골밀도(Z)
                Property(e => e.BONE_DENSITY_Z).HasColumnName("BONE_DENSITY_Z").HasPrecision(4, 3);
                //대퇴골골밀도
                Property(e => e.BONE_DENSITY_HIP).HasColumnName("BONE_DENSITY_HIP").HasPrecision(4, 3);
                //대퇴골골밀도(T)
                Property(e => e.BONE_DENSITY_T_HIP).HasColumnName("BONE_DENSITY_T_HIP").HasPrecision(4, 3);
                //대퇴골골밀도(Z)
                Property(e => e.BONE_DENSITY_Z_HIP).HasColumnName("BONE_DENSITY_Z_HIP").HasPrecision(4, 3);
                //요추골밀도
                Property(e => e.BONE_DENSITY_LUMBAR).HasColumnName("BONE_DENSITY_LUMBAR").HasPrecision(4, 3);
                //요추골밀도(T)
                Property(e => e.BONE_DENSITY_T_LUMBAR).HasColumnName("BONE_DENSITY_T_LUMBAR").HasPrecision(4, 3);
                //요추골밀도(Z)
                Property(e => e.BONE_DENSITY_Z_LUMBAR).HasColumnName("BONE_DENSITY_Z_LUMBAR").HasPrecision(4, 3);
                //대퇴골밀도
                Property(e => e.BONE_DENSITY_FEMOR).HasColumnName("BONE_DENSITY_FEMOR").HasPrecision(4, 3);
                //대퇴골밀도(T)
                Property(e => e.BONE_DENSITY_T_FEMOR).HasColumnName("BONE_DENSITY_T_FEMOR").HasPrecision(4, 3);
                //대퇴골밀도(Z)
                Property(e => e.BONE_DENSITY_Z_FEMOR).HasColumnName("BONE_DENSITY_Z_FEMOR").HasPrecision(4, 3);
                //뼈밀도 전체(%)
                Property(e => e.BONE_DENSITY_T_TOTAL).HasColumnName("BONE_DENSITY_T_TOTAL").HasPrecision(4, 3);
                //ASMI
                Property(e => e.ASMI).HasColumnName("ASMI").HasPrecision(4, 3);
                //ASMI_Z
                Property(e => e.ASMI_Z).HasColumnName("ASMI_Z").HasPrecision(4, 3);
                //ASMI_LOW
                Property(e => e.ASMI_LOW).HasColumnName("ASMI_LOW").HasPrecision(4, 3);
                //ASMI_TOP
                Property(e => e.ASMI_TOP).HasColumnName("ASMI_TOP").HasPrecision(4, 3);
                //SMI
                Property(e => e.SMI).HasColumnName("SMI").HasPrecision(4, 3);
                //SMI_LOW
                Property(e => e.SMI_LOW).HasColumnName("SMI_LOW").HasPrecision(4, 3);
                //SMI_TOP
                Property(e => e.SMI_TOP).HasColumnName("SMI_TOP").HasPrecision(4, 3);
                //FFMI
                Property(e => e.FFMI).HasColumnName("FFMI").HasPrecision(4, 3);
                //FFMI_LOW
                Property(e => e.FFMI_LOW).HasColumnName("FFMI_LOW").HasPrecision(4, 3);
                //FFMI_TOP
                Property(e => e.FFMI_TOP).HasColumnName("FFMI_TOP").HasPrecision(4, 3);
                //월 측정 횟수
                Property(e => e.MONTH_VALUE).HasColumnName("MONTH_VALUE").HasPrecision(4, 0);
                //체형유형 27
                Property(e => e.BODY_TYPE_27).HasColumnName("BODY_TYPE_27").HasPrecision(2, 0);
                //BCM_MIN
                Property(e => e.BCM_MIN).HasColumnName("BCM_MIN").HasPrecision(4, 1);
                //BCM_MAX
                Property(e => e.BCM_MAX).HasColumnName("BCM_MAX").HasPrecision(4, 1);
                //FMI
                Property(e => e.FMI).HasColumnName("FMI").HasPrecision(4, 2);
                //FMI_MIN
                Property(e => e.FMI_MIN).HasColumnName("FMI_MIN").HasPrecision(4, 2);
                //FMI_LOW
                Property(e => e.FMI_LOW).HasColumnName("FMI_LOW").HasPrecision(4, 2);
                //FMI_HIG
                Property(e => e.FMI_HIG).HasColumnName("FMI_HIG").HasPrecision(4, 2);
                //FMI_MAX
                Property(e => e.FMI_MAX).HasColumnName("FMI_MAX").HasPrecision(4, 2);
                //체수분 보정 SOFT_TISSUE_MINERAL
                Property(e => e.SOFT_TISSUE_MINERAL).HasColumnName("SOFT_TISSUE_MINERAL").HasPrecision(5, 2);
                //SOFT_TISSUE_MINERAL_LOW
                Property(e => e.SOFT_TISSUE_MINERAL_LOW).HasColumnName("SOFT_TISSUE_MINERAL_LOW").HasPrecision(5, 2);
                //SOFT_TISSUE_MINERAL_HIG
                Property(e => e.SOFT_TISSUE_MINERAL_HIG).HasColumnName("SOFT_TISSUE_MINERAL_HIG").HasPrecision(5, 2);
                //무기질 보정량 BONE_MINERAL
                Property(e => e.BONE_MINERAL).HasColumnName("BONE_MINERAL").HasPrecision(5, 2);
                //BONE_MINERAL_LOW
                Property(e => e.BONE_MINERAL_LOW).HasColumnName("BONE_MINERAL_LOW").HasPrecision(5, 2);
                //BONE_MINERAL_HIG
                Property(e => e.BONE_MINERAL_HIG).HasColumnName("BONE_MINERAL_HIG").HasPrecision(5, 2);
                //FFMI_MIN
                Property(e => e.FFMI_MIN).HasColumnName("FFMI_MIN").HasPrecision(5, 2);
                //FFMI_MAX
                Property(e => e.FFMI_MAX).HasColumnName("FFMI_MAX").HasPrecision(5, 2);
                //체수분 보정 MINERAL2
                Property(e => e.MINERAL2).HasColumnName("MINERAL2").HasPrecision(5, 2);
                //MINERAL2_MIN
                Property(e => e.MINERAL2_MIN).HasColumnName("MINERAL2_MIN").HasPrecision(5, 2);
                //MINERAL2_LOW
                Property(e => e.MINERAL2_LOW).HasColumnName("MINERAL2_LOW").HasPrecision(5, 2);
                //MINERAL2_HIG
                Property(e => e.MINERAL2_HIG).HasColumnName("MINERAL2_HIG").HasPrecision(5, 2);
                //MINERAL2_MAX
                Property(e => e.MINERAL2_MAX).HasColumnName("MINERAL2_MAX").HasPrecision(5, 2);
                //SLM_LT_ARM_STD_PERCENT
                Property(e => e.SLM_LT_ARM_STD_PERCENT).HasColumnName("SLM_LT_ARM_STD_PERCENT").HasPrecision(3, 0);
                //SLM_RT_ARM_STD_PERCENT
                Property(e => e.SLM_RT_ARM_STD_PERCENT).HasColumnName("SLM_RT_ARM_STD_PERCENT").HasPrecision(3, 0);
                //SLM_TR_STD_PERCENT
                Property(e => e.SLM_TR_STD_PERCENT).HasColumnName("SLM_TR_STD_PERCENT").HasPrecision(3, 0);
                //SLM_LT_LEG_STD_PERCENT
                Property(e => e.SLM_LT_LEG_STD_PERCENT).HasColumnName("SLM_LT_LEG_STD_PERCENT").HasPrecision(3, 0);
                //SLM_RT_LEG_STD_PERCENT
                Property(e => e.SLM_RT_LEG_STD_PERCENT).HasColumnName("SLM_RT_LEG_STD_PERCENT").HasPrecision(3, 0);
                //CHILD_GROWTH_SCORE
                Property(e => e.CHILD_GROWTH_SCORE).HasColumnName("CHILD_GROWTH_SCORE").HasPrecision(3, 0);
                //비율
                Property(e => e.ASM).HasColumnName("ASM").HasPrecision(3, 2);
                //근육량
                Property(e => e.AMC).HasColumnName("AMC").HasPrecision(3, 1);
                //좌상지 세포내수분비 50Khz
                Property(e => e.LA_PHASE_ANGLE_50K).HasColumnName("LA_PHASE_ANGLE_50K").HasPrecision(2, 1);
                //우상지 세포내수분비 50Khz
                Property(e => e.RA_PHASE_ANGLE_50K).HasColumnName("RA_PHASE_ANGLE_50K").HasPrecision(2, 1);
                //좌하지 세포내수분비 50Khz
                Property(e => e.LL_PHASE_ANGLE_50K).HasColumnName("LL_PHASE_ANGLE_50K").HasPrecision(2, 1);
                //우하지 세포내수분비 50Khz
                Property(e => e.RL_PHASE_ANGLE_50K).HasColumnName("RL_PHASE_ANGLE_50K").HasPrecision(2, 1);
                //몸통 세포내수분비 50Khz   
                Property(e => e.TR_PHASE_ANGLE_50K).HasColumnName("TR_PHASE_ANGLE_50K").HasPrecision(2, 1);
                //좌상지 세포내수분비 5Khz  
                Property(e => e.LA_PHASE_ANGLE_5K).HasColumnName("LA_PHASE_ANGLE_5K").HasPrecision(2, 1);
                //우상지 세포내수분비 5Khz
                Property(e => e.RA_PHASE_ANGLE_5K).HasColumnName("RA_PHASE_ANGLE_5K").HasPrecision(2, 1);
                //좌하지 세포내수분비 5Khz
                Property(e => e.LL_PHASE_ANGLE_5K).HasColumnName("LL_PHASE_ANGLE_5K").HasPrecision(2, 1);
                //우하지 세포내수분비 5Khz
                Property(e => e.RL_PHASE_ANGLE_5K).HasColumnName("RL_PHASE_ANGLE_5K").HasPrecision(2, 1);
                //몸통 세포내수분비 5Khz
                Property(e => e.TR_PHASE_ANGLE_5K).HasColumnName("TR_PHASE_ANGLE_5K").HasPrecision(2, 1);
                //좌상지 세포내수분비 250Khz
                Property(e => e.LA_PHASE_ANGLE_250K).HasColumnName("LA_PHASE_ANGLE_250K").HasPrecision(2, 1);
                //우상지 세포내수분비 250Khz
                Property(e => e.RA_PHASE_ANGLE_250K).HasColumnName("RA_PHASE_ANGLE_250K").HasPrecision(2, 1);
                //좌하지 세포내수분비 250Khz
                Property(e => e.LL_PHASE_ANGLE_250K).HasColumnName("LL_PHASE_ANGLE_250K").HasPrecision(2, 1);
                //우하지 세포내수분비 250Khz
                Property(e => e.RL_PHASE_ANGLE_250K).HasColumnName("RL_PHASE_ANGLE_250K").HasPrecision(2, 1);
                //몸통 세포내수분비 250Khz
                Property(e => e.TR_PHASE_ANGLE_250K).HasColumnName("TR_PHASE_ANGLE_250K").HasPrecision(2, 1);
                //기기 고유번호
                Property(e => e.DEVICE_SERIAL_NO).HasColumnName("DEVICE_SERIAL_NO").HasColumnType("VARCHAR").HasMaxLength(30);
                //BWC_ECW_RATIO_STEP1
                Property(e => e.BWC_ECW_RATIO_STEP1).HasColumnName("BWC_ECW_RATIO_STEP1").HasPrecision(4, 3);
                //BWC_ECW_STEP1
                Property(e => e.BWC_ECW_STEP1).HasColumnName("BWC_ECW_STEP1").HasPrecision(4, 3);
                //BWC_WEIGHT_STEP1
                Property(e => e.BWC_WEIGHT_STEP1).HasColumnName("BWC_WEIGHT_STEP1").HasPrecision(4, 1);
                //BWC_ECW_RATIO_STEP2
                Property(e => e.BWC_ECW_RATIO_STEP2).HasColumnName("BWC_ECW_RATIO_STEP2").HasPrecision(4, 3);
                //BWC_ECW_STEP2
                Property(e => e.BWC_ECW_STEP2).HasColumnName("BWC_ECW_STEP2").HasPrecision(4, 3);
                //BWC_WEIGHT_STEP2
                Property(e => e.BWC_WEIGHT_STEP2).HasColumnName("BWC_WEIGHT_STEP2").HasPrecision(4, 1);
                //BWC_ECW_RATIO_STEP3
                Property(e => e.BWC_ECW_RATIO_STEP3).HasColumnName("BWC_ECW_RATIO_STEP3").HasPrecision(4, 3);
                //BWC_ECW_STEP3
                Property(e => e.BWC_ECW_STEP3).HasColumnName("BWC_ECW_STEP3").HasPrecision(4, 3);
                //BWC_WEIGHT_STEP3
                Property(e => e.BWC_WEIGHT_STEP3).HasColumnName("BWC_WEIGHT_STEP3").HasPrecision(4, 1);
                //PHASE_ANGLE_MIN
                Property(e => e.PHASE_ANGLE_MIN).HasColumnName("PHASE_ANGLE_MIN").HasPrecision(3, 1);
                //PHASE_ANGLE_LOW
                Property(e => e.PHASE_ANGLE_LOW).HasColumnName("PHASE_ANGLE_LOW").HasPrecision(3, 1);
                //PHASE_ANGLE_TOP
                Property(e => e.PHASE_ANGLE_TOP).HasColumnName("PHASE_ANGLE_TOP").HasPrecision(3, 1);
                //PHASE_ANGLE_MAX
                Property(e => e.PHASE_ANGLE_MAX).HasColumnName("PHASE_ANGLE_MAX").HasPrecision(3, 1);
                //WEIGHT2
                Property(e => e.WEIGHT2).HasColumnName("WEIGHT2").HasPrecision(5, 2);
                //ARM_CIR_STD
                Property(e => e.ARM_CIR_STD).HasColumnName("ARM_CIR_STD").HasPrecision(4, 1);
                //LEG_CIR_STD
                Property(e => e.LEG_CIR_STD).HasColumnName("LEG_CIR_STD").HasPrecision(4, 1);
                //LA_SLM_CIR
                Property(e => e.LA_SLM_CIR).HasColumnName("LA_SLM_CIR").HasPrecision(4, 1);
                //RA_SLM_CIR
                Property(e => e.RA_SLM_CIR).HasColumnName("RA_SLM_CIR").HasPrecision(4, 1);
                //LL_SLM_CIR
                Property(e => e.LL_SLM_CIR).HasColumnName("LL_SLM_CIR").HasPrecision(4, 1);
                //RL_SLM_CIR
                Property(e => e.RL_SLM_CIR).HasColumnName("RL_SLM_CIR").HasPrecision(4, 1);
                //ARM_SLM_DIR_STD
                Property(e => e.ARM_SLM_DIR_STD).HasColumnName("ARM_SLM_DIR_STD").HasPrecision(4, 1);
                //LEG_SLM_DIR_STD
                Property(e => e.LEG_SLM_DIR_STD).HasColumnName("LEG_SLM_DIR_STD").HasPrecision(4, 1);
                //LA_FAT_THIC
                Property(e => e.LA_FAT_THIC).HasColumnName("LA_FAT_THIC").HasPrecision(4, 1);
                //RA_FAT_THIC
                Property(e => e.RA_FAT_THIC).HasColumnName("RA_FAT_THIC").HasPrecision(4, 1);
                //LL_FAT_THIC
                Property(e => e.LL_FAT_THIC).HasColumnName("LL_FAT_THIC").HasPrecision(4, 1);
                //RL_FAT_THIC
                Property(e => e.RL_FAT_THIC).HasColumnName("RL_FAT_THIC").HasPrecision(4, 1);
                //ARM_FAT_THIC_STD
                Property(e => e.ARM_FAT_THIC_STD).HasColumnName("ARM_FAT_THIC_STD").HasPrecision(4, 1);
                //LEG_FAT_THIC_STD
                Property(e => e.LEG_FAT_THIC_STD).HasColumnName("LEG_FAT_THIC_STD").HasPrecision(4, 1);
                //LC_CIR
                Property(e => e.LC_CIR).HasColumnName("LC_CIR").HasPrecision(4, 1);
                //RC_CIR
                Property(e => e.RC_CIR).HasColumnName("RC_CIR").HasPrecision(4, 1);
                //CALF_CIR_STD
                Property(e => e.CALF_CIR_STD).HasColumnName("CALF_CIR_STD").HasPrecision(4, 1);
                // CALORY_LOW
                Property(e => e.CALORY_LOW).HasColumnName("CALORY_LOW").HasPrecision(4, 1);
                // CALORY_TOP
                Property(e => e.CALORY_TOP).HasColumnName("CALORY_TOP").HasPrecision(4, 1);
                // MVF_LOW
                Property(e => e.MVF_LOW).HasColumnName("MVF_LOW").HasPrecision(4, 1);
                // MVF_TOP
                Property(e => e.MVF_TOP).HasColumnName("MVF_TOP").HasPrecision(4, 1);
                // WAIST_STD
                Property(e => e.WAIST_STD).HasColumnName("WAIST_STD").HasPrecision(4, 1);
                // SLM_WAIST
                Property(e => e.SLM_WAIST).HasColumnName("SLM_WAIST").HasPrecision(4, 1);
                // SLM_WAIST_STD
                Property(e => e.SLM_WAIST_STD).HasColumnName("SLM_WAIST_STD").HasPrecision(4, 1);
                // FAT_WAITST
                Property(e => e.FAT_WAITST).HasColumnName("FAT_WAITST").HasPrecision(4, 1);
                // FAT_WAIST_STD
                Property(e => e.FAT_WAIST_STD).HasColumnName("FAT_WAIST_STD").HasPrecision(4, 1);
                // HIP_CIR_STD
                Property(e => e.HIP_CIR_STD).HasColumnName("HIP_CIR_STD").HasPrecision(4, 1);
                // LL_CALF_SLM_CIR
                Property(e => e.LL_CALF_SLM_CIR).HasColumnName("LL_CALF_SLM_CIR").HasPrecision(4, 1);
                // RL_CALF_SLM_CIR
                Property(e => e.RL_CALF_SLM_CIR).HasColumnName("RL_CALF_SLM_CIR").HasPrecision(4, 1);
                // CALF_SLM_CIR_STD
                Property(e => e.CALF_SLM_CIR_STD).HasColumnName("CALF_SLM_CIR_STD").HasPrecision(4, 1);
                // LL_CALF_FAT_CIR
                Property(e => e.LL_CALF_FAT_CIR).HasColumnName("LL_CALF_FAT_CIR").HasPrecision(4, 1);
                // RL_CALF_FAT_CIR
                Property(e => e.RL_CALF_FAT_CIR).HasColumnName("RL_CALF_FAT_CIR").HasPrecision(4, 1);
                // CALF_FAT_CIR_STD
                Property(e => e.CALF_FAT_CIR_STD).HasColumnName("CALF_FAT_CIR_STD").HasPrecision(4, 1);
            }
            catch (Exception e)
            {
                // Reached only when one of the mapping calls above threw. This opening marker and
                // the one written after the details enclose the exception text, so the entry forms
                // a separate block in the log output. Both markers use the same "DB create" label.
                Logger.Instance.WriteLogInfo("DB create", "<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                // e.ToString(), rather than e.Message, writes the exception type, message and
                // stack trace, together with the text of any inner exceptions. The stack trace
                // shows which fluent call failed. The label names this constructor, so the entry
                // can be tied back to this mapping.
                Logger.Instance.WriteLogInfo("AnalysisTypeConfiguration()", e.ToString());
                // Closing marker. After it the exception is dropped, so execution continues in the
                // caller as if the configuration had succeeded, with the model missing every
                // mapping after the failing call.
                Logger.Instance.WriteLogInfo("DB create", ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            }
        }
    }
}
