// Stand-in for EntityFramework.Firebird, the Entity Framework 6 provider for FirebirdSql.Data.FirebirdClient
// (not served here): provider services, a manifest of the store types the schema uses, and the
// code-based registration. SQL generation is in FbSqlGenerator.cs.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;
using FirebirdSql.Data.FirebirdClient;

namespace EntityFramework.Firebird
{
    /// <summary>Registers the provider with EF6: put [DbConfigurationType(typeof(FbDbConfiguration))] on the DbContext.</summary>
    public class FbDbConfiguration : DbConfiguration
    {
        public FbDbConfiguration()
        {
            SetProviderFactory(FbProviderServices.ProviderInvariantName, FirebirdClientFactory.Instance);
            SetProviderServices(FbProviderServices.ProviderInvariantName, FbProviderServices.Instance);
        }
    }

    /// <summary>
    /// DbCreateDatabase and DbDeleteDatabase are not overridden, so EF's base class throws for
    /// them; the real provider creates and drops the database file.
    /// </summary>
    public class FbProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "FirebirdSql.Data.FirebirdClient";
        public static readonly FbProviderServices Instance = new FbProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new FbCommand();
            FbSqlGenerator.Generate(commandTree, command, providerManifest);
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// Gives token 3 without opening or asking the connection, while the real provider reads
        /// the server version for its token.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => FbProviderManifest.Token3;

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new FbProviderManifest();

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            // booleans are kept as SMALLINT 0/1
            parameter.Value = value is bool b ? (short)(b ? 1 : 0) : value ?? DBNull.Value;
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            if (connection.State == ConnectionState.Open) return true;
            try
            {
                connection.Open();
                connection.Close();
                return true;
            }
            catch (FbException)
            {
                return false;
            }
        }
    }

    /// <summary>Store types: smallint/integer/bigint, decimal(p,s), varchar(n) in UTF8, SMALLINT 0/1 for booleans, and a few more.</summary>
    internal sealed class FbProviderManifest : DbXmlEnabledProviderManifest
    {
        public const string Token3 = "3";
        public const int MaxVarChar = 8191; // 32765 bytes of UTF8

        private const string Xml = @"<ProviderManifest Namespace=""Firebird"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""boolean"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""smallint"" PrimitiveTypeKind=""Int16"" />
    <Type Name=""integer"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""bigint"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""float"" PrimitiveTypeKind=""Single"" />
    <Type Name=""double precision"" PrimitiveTypeKind=""Double"" />
    <Type Name=""timestamp"" PrimitiveTypeKind=""DateTime""><FacetDescriptions><Precision DefaultValue=""4"" Constant=""true"" /></FacetDescriptions></Type>
    <Type Name=""decimal"" PrimitiveTypeKind=""Decimal""><FacetDescriptions>
      <Precision Minimum=""1"" Maximum=""18"" DefaultValue=""18"" Constant=""false"" />
      <Scale Minimum=""0"" Maximum=""18"" DefaultValue=""0"" Constant=""false"" /></FacetDescriptions></Type>
    <Type Name=""varchar"" PrimitiveTypeKind=""String""><FacetDescriptions>
      <MaxLength Minimum=""1"" Maximum=""8191"" DefaultValue=""8191"" Constant=""false"" />
      <Unicode DefaultValue=""true"" Constant=""true"" />
      <FixedLength DefaultValue=""false"" Constant=""true"" /></FacetDescriptions></Type>
    <Type Name=""blob sub_type text"" PrimitiveTypeKind=""String""><FacetDescriptions>
      <MaxLength DefaultValue=""2147483647"" Constant=""true"" />
      <Unicode DefaultValue=""true"" Constant=""true"" />
      <FixedLength DefaultValue=""false"" Constant=""true"" /></FacetDescriptions></Type>
    <Type Name=""blob"" PrimitiveTypeKind=""Binary""><FacetDescriptions>
      <MaxLength DefaultValue=""2147483647"" Constant=""true"" />
      <FixedLength DefaultValue=""false"" Constant=""true"" /></FacetDescriptions></Type>
  </Types>
</ProviderManifest>";

        public FbProviderManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (storeType.EdmType.Name)
            {
                case "varchar":
                    return Facet(storeType, "MaxLength") is int n
                        ? TypeUsage.CreateStringTypeUsage(edm, true, false, n)
                        : TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "blob sub_type text": return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "blob": return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case "decimal":
                    return Facet(storeType, "Precision") is byte p && Facet(storeType, "Scale") is byte s
                        ? TypeUsage.CreateDecimalTypeUsage(edm, p, s)
                        : TypeUsage.CreateDecimalTypeUsage(edm);
                default: return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    if (!(Facet(edmType, "MaxLength") is int n))
                        return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false);
                    return n <= MaxVarChar
                        ? TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false, n)
                        : TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["blob sub_type text"], true, false);
                case PrimitiveTypeKind.Decimal:
                    var p = Facet(edmType, "Precision") as byte? ?? 18;
                    var s = Facet(edmType, "Scale") as byte? ?? 2;
                    return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["decimal"], Math.Min(p, (byte)18), s);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["blob"], false);
            }
            // Guid, Time and DateTimeOffset reach the throw here, while the real provider maps
            // Guid to CHAR(16) CHARACTER SET OCTETS.
            string name = kind switch
            {
                PrimitiveTypeKind.Boolean => "boolean",
                PrimitiveTypeKind.Byte or PrimitiveTypeKind.SByte or PrimitiveTypeKind.Int16 => "smallint",
                PrimitiveTypeKind.Int32 => "integer",
                PrimitiveTypeKind.Int64 => "bigint",
                PrimitiveTypeKind.Single => "float",
                PrimitiveTypeKind.Double => "double precision",
                PrimitiveTypeKind.DateTime => "timestamp",
                _ => throw new NotSupportedException("Firebird stand-in: no store type for " + kind)
            };
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);
        }

        /// <summary>
        /// Throws for every information type, so no store schema definition or mapping is offered,
        /// unlike the real provider's manifest.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) =>
            throw new NotSupportedException("Firebird stand-in: no " + informationType);

        /// <summary>The value of a facet, or null when it is absent or unbounded.</summary>
        internal static object Facet(TypeUsage type, string name) =>
            type.Facets.TryGetValue(name, false, out var f) && f.Value != null && !f.IsUnbounded ? f.Value : null;

        /// <summary>The Firebird SQL type for a store type usage (for CAST and the like).</summary>
        internal static string SqlType(TypeUsage storeType)
        {
            switch (storeType.EdmType.Name)
            {
                case "varchar": return "VARCHAR(" + (Facet(storeType, "MaxLength") as int? ?? MaxVarChar) + ")";
                case "decimal": return "DECIMAL(" + (Facet(storeType, "Precision") as byte? ?? 18) + "," + (Facet(storeType, "Scale") as byte? ?? 0) + ")";
                case "boolean": return "SMALLINT";
                default: return storeType.EdmType.Name.ToUpperInvariant();
            }
        }
    }
}
