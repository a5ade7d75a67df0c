/*
 * Holds a member's profile and uses IEquatable<Member> to decide whether two members carry the
 * same data. Equals compares a fixed subset of properties field by field and returns false at the
 * first difference. Id, MemberId, StandardWeight, Priority, JoinDate, UpdateDate, RecentActivity,
 * the neis_ fields, user_activity, ACCESSIONNUMBER and IsKgLb take no part. GroupName and GoalDate
 * treat null as empty, Email does so in one direction only, and the other strings compare exactly,
 * so null and empty count as different.
 */
using System;

namespace Braledor.Api.Model
{
    public class Member : IEquatable<Member>
    {
        public long Id { get; set; }
        public string MemberId { get; set; }
        public string IdNumber { get; set; }
        public string Name { get; set; }
        public string Birthday { get; set; }
        public string Sex { get; set; }
        public decimal Height { get; set; }
        public string GroupName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public decimal StandardWeight { get; set; }
        public decimal Weight { get; set; }
        public decimal GoalWeight { get; set; }
        public string GoalDate { get; set; }
        public string Priority { get; set; }
        public string JoinDate { get; set; }
        public string UpdateDate { get; set; }
        public virtual RecentActivity RecentActivity { get; set; }
        public string PlayerGroup { get; set; }
        public string PlayerNumber { get; set; }
        public string PlayerPosition { get; set; }
        // NEIS 2022  사용하는 회원정보필드
        public string neis_hakyunyear    { get; set; }//학년도
        public string neis_gwajungname    { get; set; }
        public string neis_gyeyualname    { get; set; }
        public string neis_hakyun         { get; set; }//학년
        public string neis_hakgwaname     { get; set; }//학과
        public string neis_banname        { get; set; }//학급
        public string neis_bancode        { get; set; }//학급
        public string neis_hakbunnumber   { get; set; }//학번 숫자
        public int user_activity   { get; set; }
        public string ACCESSIONNUMBER   { get; set; }
        public string IsKgLb{ get; set; }//1 kg 2lb
        /// <summary>
        /// Height, Weight and GoalWeight compare as decimals by value, so 70.0 equals 70.00.
        /// </summary>
        public bool Equals(Member other)
        {
            if (other == null)
            {
                return false;
            }
            if (this.IdNumber != other.IdNumber) { return false; }
            if (this.Name != other.Name) { return false; }
            if (this.Birthday != other.Birthday) { return false; }
            if (this.Sex != other.Sex) { return false; }
            if (this.Height != other.Height) { return false; }

            // A null GroupName and an empty one count as equal in both directions, so null against
            // empty passes and empty against null passes too.
            string otherGroupName = other.GroupName;
            if (otherGroupName == null)
            {
                otherGroupName = string.Empty;
            }

            if ((this.GroupName ?? string.Empty) != otherGroupName) { return false; }

            // The Email rule is one-sided. When this Email is null, the other may be null or
            // empty, but when this Email is set it must match exactly. So a member with a null
            // Email equals one with an empty Email, but not the other way round, because empty
            // against null fails the next check.
            if (this.Email == null && other.Email != null && other.Email.Equals(string.Empty) == false)
            {
                return false;
            }
            if (this.Email != null && this.Email != other.Email)
            {
                return false;
            }

            if (this.Phone != other.Phone) { return false; }
            if (this.Weight != other.Weight) { return false; }
            if (this.GoalWeight != other.GoalWeight) { return false; }

            string otherGoalDate = other.GoalDate;
            if (otherGoalDate == null)
            {
                otherGoalDate = string.Empty;
            }
            if ((this.GoalDate ?? string.Empty) != otherGoalDate) { return false; }
            // The player fields compare exactly, so null and empty count as different here.
            if (this.PlayerGroup != other.PlayerGroup) { return false; }
            if (this.PlayerNumber != other.PlayerNumber) { return false; }
            if (this.PlayerPosition != other.PlayerPosition) { return false; }
            return true;
        }
    }
}
