/*
 * Holds a center's account, contact, logo, date and external-service fields as plain strings, and
 * defines typed equality over some of them. Equals compares the fields one by one and returns
 * false at the first difference.
 */
using System;

namespace Braledor.Api.Model
{
    public class Center : IEquatable<Center>
    {
        public string CenterId { get; set; }

        /// <summary>
        /// Equals does not compare CenterPassword, so two centers that differ only in password are
        /// equal.
        /// </summary>
        public string CenterPassword { get; set; }

        public string CenterName { get; set; }

        public string CenterAddress { get; set; }

        public string CenterAddressEtc { get; set; }

        public string CenterPhone { get; set; }

        public string CenterEmail { get; set; }

        public string CenterLogoImgSrc { get; set; }

        /// <summary>
        /// Equals ignores CenterLogoImg and compares only CenterLogoImgSrc.
        /// </summary>
        public string CenterLogoImg { get; set; }

        /// <summary>
        /// CenterHome
        /// 가입일
        /// </summary>
        public string JoinDate { get; set; }

        /// <summary>
        /// CenterHome
        /// 수정일
        /// </summary>
        public string UpdateDate { get; set; }

        /// <summary>
        /// CenterHome
        /// 만료일
        /// </summary>
        public string ExpirationDate { get; set; }

        /// <summary>
        /// CenterHome
        /// Egym URl
        /// </summary>
        public string CenterEgymURL { get; set; }

        /// <summary>
        /// CenterHome
        /// Egym Key
        /// </summary>
        public string CenterBasicAuth { get; set; }

        /// <summary>
        /// Compares CenterId, name, address, extra address, phone, email, logo source, URL and
        /// basic-auth strings with ordinal, case-sensitive string equality, where two nulls count
        /// as equal. JoinDate, UpdateDate, ExpirationDate, CenterPassword and CenterLogoImg are
        /// ignored. For example, two centers that match in all nine compared fields but have
        /// different ExpirationDate values return true.
        /// </summary>
        public bool Equals(Center other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.CenterId != other.CenterId)
            {
                return false;
            }

            if (this.CenterName != other.CenterName)
            {
                return false;
            }

            if (this.CenterAddress != other.CenterAddress)
            {
                return false;
            }

            if (this.CenterAddressEtc != other.CenterAddressEtc)
            {
                return false;
            }

            if (this.CenterPhone != other.CenterPhone)
            {
                return false;
            }

            if (this.CenterEmail != other.CenterEmail)
            {
                return false;
            }

            if (this.CenterLogoImgSrc != other.CenterLogoImgSrc)
            {
                return false;
            }

            if (this.CenterEgymURL != other.CenterEgymURL)
            {
                return false;
            }

            if (this.CenterBasicAuth != other.CenterBasicAuth)
            {
                return false;
            }

            return true;
        }
    }
}
