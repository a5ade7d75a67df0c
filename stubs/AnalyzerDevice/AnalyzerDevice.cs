// Stands in for the Braledor body-composition analyser (the serial device that Braledor.Io's
// SerialManager/Command talk to). It opens one end of a pseudo-terminal pair made by socat and answers
// the host's frames: STX + command + data + ETX + BCC (sum of STX..ETX & 0xFF), as Command.CombineData builds them.
// Usage: AnalyzerDevice <pty path> [serial number] [machine code] [version string]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

namespace AnalyzerDevice
{
    public static class Program
    {
        const byte Stx = 0x02, Etx = 0x03, Ack = 0x06, Nak = 0x15;
        static readonly TimeSpan Phase = TimeSpan.FromSeconds(1);   // weighing, then measuring, one phase each

        static string _serial = "BC000001-20240115", _machineCode = "Mg", _version = "BC380&AP&1.0&K&1";
        static TimeSpan _clockOffset = TimeSpan.Zero;                 // set by 'T'
        static Member _member;                                       // from the last accepted 'B'
        static DateTime _memberAt;
        static string _result;                                       // the last measurement, sent for 'M'
        static bool _resultRead;
        static string _lastLog;

        class Member { public string Id, Birth; public char Sex; public int Age, Height10, Weight10; }

        public static int Main(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: AnalyzerDevice <pty path> [serial] [machine code] [version]"); return 2; }
            if (args.Length > 1) _serial = args[1];
            if (args.Length > 2) _machineCode = args[2];
            if (args.Length > 3) _version = args[3];
            Console.WriteLine($"analyser {_version} ({_machineCode}) serial {_serial} on {args[0]}");

            while (true)
            {
                try
                {
                    using var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    Serve(port);
                }
                catch (IOException ex) { Log("port: " + ex.Message); }
                Thread.Sleep(500);   // the other end went away: open the pty again
            }
        }

        static void Serve(FileStream port)
        {
            var frame = new List<byte>();
            var chunk = new byte[4096];
            int n;
            while ((n = port.Read(chunk, 0, chunk.Length)) > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    byte b = chunk[i];
                    if (frame.Count == 0) { if (b == Stx) frame.Add(b); continue; }
                    // 'B' and 'P' carry 1-bit images that may hold STX/ETX bytes: only their length ends them
                    if (b == Stx && (frame.Count < 2 || frame[1] != 'B' && frame[1] != 'P')) { frame.Clear(); frame.Add(b); continue; }
                    frame.Add(b);
                    if (IsComplete(frame))
                    {
                        var reply = Answer((char)frame[1], frame.Skip(2).Take(frame.Count - 4).ToArray());
                        if (reply != null) { port.Write(reply, 0, reply.Length); port.Flush(); }
                        frame.Clear();
                    }
                    else if (frame.Count > 16384) frame.Clear();
                }
            }
        }

        static bool IsComplete(List<byte> f)
        {
            if (f.Count < 4 || f[^2] != Etx || f[^1] != (byte)f.Take(f.Count - 1).Sum(x => x)) return false;
            var data = f.Skip(2).Take(f.Count - 4).ToArray();
            if (f[1] == 'B') return MemberHeaderLength(data) > 0;
            if (f[1] == 'P') return data.Length == 0 || LogoFits(data);
            return true;
        }

        // DeviceData.GenerateMemberInformation: ID(20+) sex age age height date weight birth "00" "0224" "024", then 0/672/1344 image bytes
        static int MemberHeaderLength(byte[] d)
        {
            foreach (int image in new[] { 0, 672, 1344 })
            {
                int end = d.Length - image;
                if (end >= 56 && Encoding.ASCII.GetString(d, end - 7, 7) == "0224024") return end;
            }
            return 0;
        }

        // DeviceData.GenerateLogoInformation: "L" + width(4) + height(3), then width*height/8 bytes (twice on BC560)
        static bool LogoFits(byte[] d)
        {
            if (d.Length < 8 || d[0] != 'L') return false;
            if (!int.TryParse(Encoding.ASCII.GetString(d, 1, 4), out int w) || !int.TryParse(Encoding.ASCII.GetString(d, 5, 3), out int h)) return false;
            int image = d.Length - 8;
            return image == w * h / 8 || image == 2 * w * h / 8;
        }

        static byte[] Answer(char command, byte[] data)
        {
            string reply;
            switch (command)
            {
                case 'I': reply = "I" + _version; break;
                case 'K': case 'L': reply = "K" + _serial; break;     // the host reads a serial number only from a 'K' frame
                case 'T': reply = "T" + (char)(SetClock(Encoding.ASCII.GetString(data)) ? Ack : Nak); break;
                case 'A': reply = "A" + State(); break;
                case 'B': reply = "B" + TakeMember(data); break;
                case 'E': case 'C': reply = command.ToString() + (char)(data.Length > 0 && char.IsDigit((char)data[0]) ? Ack : Nak); break;
                case 'P': reply = "P" + (char)(data.Length > 0 ? Ack : Nak); break;
                case 'M':
                    State();
                    if (_result == null) { Log("<- M (no result yet: no answer)"); return null; }
                    _resultRead = true;
                    reply = _result;            // the machine code's 'M' is the frame's command letter
                    break;
                default: Log($"<- {command} (not answered)"); return null;
            }
            Log($"<- {command}{(data.Length > 0 ? $" ({data.Length} bytes)" : "")}  -> {Printable(reply)}");
            var bytes = new List<byte> { Stx };
            bytes.AddRange(Encoding.ASCII.GetBytes(reply));
            bytes.Add(Etx);
            bytes.Add((byte)bytes.Sum(x => x));
            return bytes.ToArray();
        }

        static bool SetClock(string text)
        {
            if (!DateTime.TryParseExact(text, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)) return false;
            _clockOffset = t - DateTime.Now;
            return true;
        }

        // Command.AnalyzeDeviceState reads [2] state, [3] flags (bit0 result, bit3 person on), [6] popup/complete,
        // [7] unit, [8] print format, [9] member info, [10-11] age, [12] A-code error; the frame is 15 bytes.
        static string State()
        {
            char state = '0', flags = '0', popup = '0';
            if (_member != null && !_resultRead)
            {
                var since = DateTime.Now - _memberAt;
                if (since < Phase) { state = '1'; flags = '8'; }                  // person on, weighing
                else if (since < Phase + Phase) { state = '5'; flags = '8'; }     // measuring
                else
                {
                    _result ??= Result(_member, _memberAt + Phase + Phase + _clockOffset);
                    state = '6'; flags = '9'; popup = '1';                        // complete, result ready
                }
            }
            bool hasMember = _member != null && !_resultRead;
            string age = hasMember ? Math.Min(_member.Age, 99).ToString("00") : "00";
            return $"{state}{flags}00{popup}00{(hasMember ? '1' : '0')}{age}0";
        }

        static string TakeMember(byte[] d)
        {
            if (_member != null && !_resultRead && DateTime.Now - _memberAt < Phase + Phase) return "W";   // someone is measuring
            try
            {
                string h = Encoding.ASCII.GetString(d, 0, MemberHeaderLength(d));
                string rest = h.Substring(h.Length - 36);
                var m = new Member
                {
                    Id = h.Substring(0, h.Length - 36).Split('\n')[0].Trim(),
                    Sex = rest[0],
                    Age = int.Parse(rest.Substring(1, 2)),
                    Height10 = int.Parse(rest.Substring(5, 4)),
                    Weight10 = int.Parse(rest.Substring(15, 4)),
                    Birth = rest.Substring(19, 8),
                };
                if (m.Height10 <= 0) return ((char)Nak).ToString();
                _member = m; _memberAt = DateTime.Now; _result = null; _resultRead = false;
                return ((char)Ack).ToString();
            }
            catch (Exception) { return ((char)Nak).ToString(); }
        }

        // The result packet: comma separated fields in the order config.xml (Braledor.Api's protocol field maps, embedded here) gives
        // for the BC series (REV2, REV3, REV3_x and REV4_BC721 share it): [0] machine code, [1] board + protocol + algorithm
        // version ("AP0100"), [2] yyMMddHHmm, [3] ID, [4] sex, [5] age, [6] height, [7] weight, ...; each value is written
        // times 10^point of its field; fields not measured here are "0".
        static readonly XmlElement Layout = LoadLayout();

        static XmlElement LoadLayout()
        {
            var doc = new XmlDocument();
            doc.Load(typeof(Program).Assembly.GetManifestResourceStream("config.xml"));
            return (XmlElement)doc.SelectSingleNode("/config/protocol[@path='REV3']");
        }

        static string Result(Member p, DateTime at)
        {
            bool male = p.Sex == '1';
            double h = p.Height10 / 10.0, m = h / 100, w = p.Weight10 > 0 ? p.Weight10 / 10.0 : 22 * m * m, age = p.Age;
            double bmi = w / (m * m);
            double pbf = Math.Clamp(1.2 * bmi + 0.23 * age - (male ? 10.8 : 0) - 5.4, 3, 60);   // Deurenberg
            double bfm = w * pbf / 100, ffm = w - bfm, tbw = 0.73 * ffm;
            double icw = tbw * (0.64 - 0.0005 * age), ecw = tbw - icw;
            double mineral = 0.068 * ffm, protein = ffm - tbw - mineral, slm = ffm - mineral, smm = 0.56 * ffm;
            double stdW = 22 * m * m, stdPbf = male ? 15 : 23, stdBfm = stdW * stdPbf / 100, stdFfm = stdW - stdBfm;
            double stdSlm = 0.932 * stdFfm, stdTbw = 0.73 * stdFfm, stdSmm = 0.56 * stdFfm;
            double bmr = 370 + 21.6 * ffm;                                                         // Katch-McArdle
            double whr = (male ? 0.85 : 0.78) + (pbf - stdPbf) * 0.005, vfa = bfm * (male ? 5 : 4);
            double edema = ecw / tbw, z = 0.63 * h * h / tbw;                                      // whole-body 50 kHz impedance
            double[] pbfBounds = male ? new double[] { 8, 10, 20, 25, 30 } : new double[] { 15, 18, 28, 33, 38 };
            double[] whrBounds = male ? new double[] { 0.75, 0.80, 0.90, 0.95 } : new double[] { 0.70, 0.75, 0.85, 0.90 };
            int bmiClass = bmi < 18.5 ? 0 : bmi < 25 ? 1 : 2, pbfClass = pbf < pbfBounds[1] ? 0 : pbf <= pbfBounds[2] ? 1 : 2;
            int Grade(double v, double std) => v < std * 0.9 ? 1 : v <= std * 1.1 ? 2 : 3;

            var v = new Dictionary<string, object>
            {
                ["machine_code"] = _machineCode, ["ap_version"] = VersionCode(), ["received_date"] = at.ToString("yyMMddHHmm", CultureInfo.InvariantCulture),
                ["id_number"] = p.Id, ["sex"] = p.Sex.ToString(), ["machine_mode"] = "000000", ["member_birthday"] = p.Birth,   // unit 0: kg
            };
            void Set(string names, params double[] values) { foreach (var (name, x) in names.Split(' ').Zip(values)) v[name] = x; }
            Set("age height weight_value", age, h, w);
            Set("weight_boundary_min weight_boundary_low weight_boundary_standard weight_boundary_top weight_boundary_max weight_weight_recommend",
                stdW * 0.8, stdW * 0.9, stdW, stdW * 1.1, stdW * 1.2, stdW);
            Set("lean_body_mass_value lean_body_mass_boundary_low lean_body_mass_boundary_top", ffm, stdFfm * 0.9, stdFfm * 1.1);
            Set("muscle_mass_value muscle_mass_arm_boundary_min muscle_mass_arm_boundary_low muscle_mass_arm_boundary_standard muscle_mass_arm_boundary_top muscle_mass_arm_boundary_max",
                slm, stdSlm * 0.8, stdSlm * 0.9, stdSlm, stdSlm * 1.1, stdSlm * 1.2);
            Set("tot_body_water_value tot_body_water_arm_boundary_min tot_body_water_arm_boundary_low tot_body_water_arm_boundary_top tot_body_water_arm_boundary_max",
                tbw, stdTbw * 0.8, stdTbw * 0.9, stdTbw * 1.1, stdTbw * 1.2);
            Set("protein_value protein_boundary_low protein_boundary_top", protein, 0.202 * stdFfm * 0.9, 0.202 * stdFfm * 1.1);
            Set("mineral_value mineral_boundary_low mineral_boundary_top", mineral, 0.068 * stdFfm * 0.9, 0.068 * stdFfm * 1.1);
            Set("body_fat_mass_value body_fat_mass_boundary_min body_fat_mass_boundary_low body_fat_mass_boundary_standard body_fat_mass_boundary_top body_fat_mass_boundary_max",
                bfm, stdBfm * 0.5, stdBfm * 0.8, stdBfm, stdBfm * 1.6, stdBfm * 2);
            Set("skel_mus_mass_value skel_mus_mass_boundary_min skel_mus_mass_boundary_low skel_mus_mass_boundary_top skel_mus_mass_boundary_max",
                smm, stdSmm * 0.8, stdSmm * 0.9, stdSmm * 1.1, stdSmm * 1.2);
            Set("body_mass_idx_value body_mass_idx_boundary_min body_mass_idx_boundary_low body_mass_idx_boundary_top body_mass_idx_topmax_limit body_mass_idx_boundary_max",
                bmi, 16, 18.5, 25, 30, 35);
            Set("body_fat_rate_value body_fat_rate_boundary_min body_fat_rate_boundary_low body_fat_rate_boundary_top body_fat_rate_boundary_top_2 body_fat_rate_boundary_max",
                new[] { pbf }.Concat(pbfBounds).ToArray());
            Set("waist_hip_ratio_value waist_hip_ratio_boundary_min waist_hip_ratio_boundary_low waist_hip_ratio_boundary_top waist_hip_ratio_boundary_max",
                new[] { whr }.Concat(whrBounds).ToArray());
            Set("waist_hip_ratio_level", Math.Clamp((int)((whr - whrBounds[1]) / 0.05), 0, 9));
            Set("vis_fat_ratio_value vis_fat_ratio_boundary_min vis_fat_ratio_boundary_low vis_fat_ratio_boundary_top vis_fat_ratio_boundary_max",
                0.3 + 0.004 * age + (male ? 0.1 : 0), 0.2, 0.3, 0.4, 0.5);
            Set("vis_fat_area_value vis_fat_area_boundary_min vis_fat_area_boundary_low vis_fat_area_boundary_top vis_fat_area_boundary_max", Math.Round(vfa), 0, 50, 100, 150);
            Set("visceral_fat_value subcu_fat_mass_value subcu_fat_mass_boundary_top", vfa / 10, bfm * 0.85, stdBfm * 1.6 * 0.85);
            Set("int_cell_water_value ext_cell_water_value", icw, ecw);
            Set("edema_value edema_boundary_min edema_boundary_low edema_boundary_top edema_boundary_max", edema, 0.360, 0.370, 0.390, 0.400);
            Set("fat_type body_age basal_metabolic_rate calory body_cell_value",
                bmiClass * 3 + pbfClass + 1, Math.Clamp(Math.Round(age + (pbf - stdPbf) / 2), 10, 99), Math.Round(bmr), Math.Round(bmr * 1.5), icw + protein);
            Set("weight_control_value muscle_mass_control_value body_fat_mass_control_value lean_body_mass_control_value target_to_control",
                stdW - w, Math.Max(0, stdSlm - slm), stdBfm - bfm, Math.Max(0, stdFfm - ffm), stdW - w);
            Set("control_guide_for_me week_time_for_calory", stdW < w ? 1 : 2, Math.Round(Math.Abs(bfm - stdBfm) * 7700 / 3500));
            Set("fat fat_low fat_top waist_measurement", bfm - stdBfm, stdBfm * 0.8 - stdBfm, stdBfm * 1.6 - stdBfm, whr * 0.55 * h);
            Set("impedance_quantity", 15);
            foreach (var (hz, k) in new[] { ("5k", 1.12), ("50k", 1.0), ("250k", 0.88) })
                Set($"impedance_left_hand{hz} impedance_right_hand{hz} impedance_left_foot{hz} impedance_right_foot{hz} impedance_trunk{hz}",
                    Math.Round(0.45 * z * k), Math.Round(0.44 * z * k), Math.Round(0.48 * z * k), Math.Round(0.47 * z * k), Math.Round(0.07 * z * k));
            double pa = (male ? 7.0 : 6.2) - 0.03 * age;                                           // whole-body phase angle at 50 kHz, degrees
            Set("beauty_weight total_score phaseangle_quantity smi", 20 * m * m, Math.Round(Math.Clamp(80 + (slm - stdSlm) - (bfm - stdBfm), 0, 100)),
                pa, smm / (m * m));
            Set("phase_angle reactance rohrer", pa * 10, 0.89 * z * Math.Sin(pa * Math.PI / 180), w / (h * h * h) * 1e7);   // tenths of a degree, arm-to-arm ohms
            Set("protein_grade mineral_grade edema_grade machine_bca_main_set",
                Grade(protein, 0.202 * stdFfm), Grade(mineral, 0.068 * stdFfm), edema < 0.37 ? 1 : edema <= 0.39 ? 2 : 3, 1);

            return string.Join(",", Layout.ChildNodes.OfType<XmlElement>().Select(f => !v.TryGetValue(f.Name, out var x) ? "0"
                : x is double d ? Math.Round(d * Math.Pow(10, f.HasAttribute("point") ? int.Parse(f.GetAttribute("point")) : 0)).ToString(CultureInfo.InvariantCulture)
                : (string)x));
        }

        // "BC380&AP&1.0&K&1" -> "AP0100": the board and the protocol/algorithm versions that AnalysisRemoteDbApi.Create reads from field [1]
        static string VersionCode()
        {
            var t = _version.Split('&', '.');
            return t.Length > 3 && int.TryParse(t[2], out int pv) && int.TryParse(t[3], out int av) ? $"{t[1]}{pv:00}{av:00}" : t.Length > 1 ? t[1] : "";
        }

        static string Printable(string s)
        {
            var p = new string(s.Select(c => c < ' ' ? '.' : c).ToArray());
            return p.Length > 100 ? p.Substring(0, 100) + $"... ({s.Split(',').Length} fields)" : p;
        }

        static void Log(string line)      // the host polls 'A' often: a line only when something changed
        {
            if (line != _lastLog) Console.WriteLine(line);
            _lastLog = line;
        }
    }
}
