// Part of the fo-dicom stand-in (no fo-dicom counterpart): the stand-in's own JSON form of a dataset, used by
// DicomFile.Save/Open and on the wire between DicomClient and the stand-in PACS (stubs/PacsServer).
// {"PatientID": "P1", "PatientSize": ["1.7"], "ScheduledProcedureStepSequence": [{"Modality": "OT"}],
//  "PixelData": {"InlineBinary": "<base64>"}}: keys are tag keywords (or "ggggeeee" hex for tags the
// stand-in does not name), a value is one string or an array of strings, a sequence an array of datasets.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Dicom
{
    public static class DicomJson
    {
        public static JsonObject ToJson(DicomDataset dataset)
        {
            var json = new JsonObject();
            foreach (DicomItem item in dataset)
            {
                json[item.Tag.Keyword ?? $"{item.Tag.Group:X4}{item.Tag.Element:X4}"] = item switch
                {
                    DicomSequence sequence => new JsonArray(sequence.Items.Select(i => (JsonNode)ToJson(i)).ToArray()),
                    DicomElement { Bytes: not null } binary => new JsonObject { ["InlineBinary"] = Convert.ToBase64String(binary.Bytes) },
                    DicomElement { Values.Length: 1 } single => JsonValue.Create(single.Values[0]),
                    DicomElement element => new JsonArray(element.Values.Select(v => (JsonNode)JsonValue.Create(v)).ToArray()),
                    _ => null
                };
            }
            return json;
        }

        public static DicomDataset FromJson(JsonObject json)
        {
            var dataset = new DicomDataset();
            foreach (var (key, node) in json)
            {
                DicomTag tag = DicomTag.Parse(key);
                if (tag.VR == "SQ")
                    dataset.Add(new DicomSequence(tag, node.AsArray().Select(i => FromJson(i.AsObject())).ToArray()));
                else if (node is JsonObject binary)
                    dataset.Add(new DicomElement(tag, Convert.FromBase64String((string)binary["InlineBinary"])));
                else if (node is JsonArray values)
                    dataset.Add(new DicomElement(tag, values.Select(v => v.ToString()).ToArray()));
                else
                    dataset.Add(new DicomElement(tag, new[] { node.ToString() }));
            }
            return dataset;
        }
    }
}
