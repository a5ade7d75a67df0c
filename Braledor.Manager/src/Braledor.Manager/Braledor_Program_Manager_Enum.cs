namespace Braledor.Manager
{
    /// <summary>성별 (결과지 성장 곡선 표: 1 = 남, 2 = 여)</summary>
    public enum GENDER
    {
        Male = 1,
        Female = 2,
    }

    /// <summary>성별 문자열 (Analysis.Gender 의 값 "male"/"female")</summary>
    public enum GENDERChoice
    {
        male,
        female,
    }

    /// <summary>소아 성장 곡선 종류 (fuDrawKikoBackgroundCurve* 의 nType)</summary>
    public enum TYPE
    {
        Height = 1,
        Weight = 2,
        BMI = 3,
    }

    /// <summary>프로그램 지역 코드 (gGLOBAL_VAR.Get_PrgZoneCode)</summary>
    public enum VERSION
    {
        ENGLISH = 1,
    }

    /// <summary>장비 코드 (Machine.MachineCode 와 이름으로 비교)</summary>
    public enum MachineCodeType
    {
        /// <summary>
        /// Members are matched by name against Machine.MachineCode, so renaming one breaks the
        /// match.
        /// </summary>
        Mc,
        Md,
        Me,
        Mg,
        Mh,
        Mt,
        Mv,
        Mw,
        Mx,
    }

    /// <summary>결과지 체형 그래프 종류 (결과지 문서의 노드 값과 이름으로 비교)</summary>
    public enum BODY_TYPE
    {
        FatType,
        KikoFatXy,
        BODY_TYPE_27,
    }
}

namespace Braledor.Util
{
    /// <summary>표시 단위 (Settings.Default.Unit): 0 = kg/cm, 1 = lb/inch</summary>
    public enum Unit
    {
        Kg = 0,
        Lb = 1,
        /// <summary>
        /// Same value as Lb; the setting is tested against POUND, so either name matches.
        /// </summary>
        POUND = 1,
    }
}
