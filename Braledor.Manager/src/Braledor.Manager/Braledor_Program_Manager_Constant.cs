using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Io;
using System.Security.Cryptography;

namespace Braledor.Manager
{
    /// <summary>
    /// Every other member is a compile-time constant whose value is fixed into the code that uses
    /// it, so changing one takes a rebuild.
    /// </summary>
    internal static class COUNTRY_VERSION_NO
    {
        public const int m_PrgAqmType = 5;  // Base or FitStation, 5 : Base, 2 : Lite, 3 : FitStation
        public const int m_PrgCountryCode = 0;  // SEOUL DB Country Code : P에서 변경 반영함.
        public const int m_PrgCountrySubCode = 0;  // 프로그램 소버전 : P에서 변경 반영함.
        public const int m_PrgMonthCount = 1;  // 매주 1회 측정
        public const int m_PrgImsiVer = 0;  // 내부적으로 사용
        public const int m_PrgUseDebugLog = 0; // 시연시만 제외하고 사용 하지 않음.
        public const int m_PrgResultScale = 0; // 측정 결과 스케일.. 주성분, 마커 계수, Max grparh 등등
        public const int m_PrgScreenMaximum = 0;
        public const int m_Unit = 0; // 미국=0, 한국, 중국=1 (cm, kg), 미국, 일본=2 (inch, lbs)
        public const int m_autoTestMode = 0; // 자동시험 실행 : 0=미실행, 1=실행
        public const int m_TaiwanSmartResult = 0;  // 대만은 1로 변경시 회원 및 트레이너 정보 전송.
        public const int m_gmmailUse = 0;      // 대만은 1로 변경시 측정지 이매일 체계 적용(메일전송 목록확인, 메일전송).

        /// <summary>
        /// Unlike the others, this is a writable static field rather than a const, so code can
        /// change it at runtime and readers see the current value.
        /// </summary>
        public static int m_PrgChildPrnGrothComment = 1; // 측정결과출력(보고서) 1페이지
                                                         // m_ChildPrnBodyComment 설정으로 2페이지 출력 가능
    }
}
