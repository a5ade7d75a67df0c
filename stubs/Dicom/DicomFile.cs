// Stand-in for fo-dicom's Dicom.DicomFile and Dicom.DicomUID. NOTE: DicomFile.Save/Open use the stand-in's
// own JSON format (see DicomJson), not the DICOM Part 10 file format; real DICOM viewers can't read these files.
using System.IO;
using System.Text.Json.Nodes;

namespace Dicom
{
    public class DicomFile
    {
        public DicomDataset Dataset { get; }

        public DicomFile(DicomDataset dataset) { Dataset = dataset; }

        public void Save(string fileName, object options = null) => File.WriteAllText(fileName, DicomJson.ToJson(Dataset).ToJsonString());

        public static DicomFile Open(string fileName) => new DicomFile(DicomJson.FromJson(JsonNode.Parse(File.ReadAllText(fileName)).AsObject()));
    }

    public enum DicomUidType { Unknown, SOPInstance }

    public class DicomUID
    {
        public string UID { get; }
        public string Name { get; }
        public DicomUidType Type { get; }

        public DicomUID(string uid, string name, DicomUidType type)
        {
            UID = uid;
            Name = name;
            Type = type;
        }

        // "1.2.3 Some Name": the UID, then after the first space its name.
        public static DicomUID Parse(string s)
        {
            string[] parts = s.Trim().Split(' ', 2);
            return new DicomUID(parts[0], parts.Length > 1 ? parts[1] : "Unknown", DicomUidType.Unknown);
        }

        public override string ToString() => UID;
    }
}
