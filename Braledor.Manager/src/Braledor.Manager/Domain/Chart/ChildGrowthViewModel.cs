/*
 * Drives a child-growth chart card from one assigned Analysis. The card is hidden for some machine
 * codes and for anyone who is not a child; otherwise it gets a grid background chosen by language,
 * gender and, for Korean, zone and unit. A text built from resource templates is also set. Two
 * markers are placed by computing left and bottom margins from the clamped weight, height and age.
 * Only the Analysis setter starts this work: it sets BackgroundImage and Description, clamps the
 * values to per-language ranges, and then calls CalculateEllipsePosition, which writes
 * WeightMargin and HeightMargin. Each bound property raises a change notification by its string
 * name so the view can refresh.
 */
using System;
using System.Text;
using System.Windows.Media.Imaging;
using System.Windows;
using Braledor.Api.Model;
using System.Reflection;
using Braledor.Util;
using Braledor.Io;
using Braledor.Api.GLOBAL_VAR;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// View model behind the child growth card. It inherits RaisePropertyChanged from the MvvmLight
    /// ViewModelBase. Every value the view binds to is recomputed from _analysis inside the
    /// Analysis setter and stored in the backing fields declared further down.
    /// </summary>
    class ChildGrowthViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// The analysis currently shown. It is null until the first assignment, which makes the
        /// check in the setter pass. GetDescription and CalculateEllipsePosition read Machine,
        /// Member and AnalysisDate from this field, so they only work after the setter has stored a
        /// value.
        /// </summary>
        private Analysis _analysis;

        /// <summary>
        /// Assigning this property is what updates the card; the getter just returns the stored
        /// analysis.
        /// </summary>
        public Analysis Analysis
        {
            get { return _analysis; }
            set
            {
                // Recomputation happens only when nothing is stored yet or when MEMBERID or
                // STDDATE differs from the stored analysis. Assigning an object with the same pair
                // leaves every bound property as it was, even if its other fields differ.
                if (_analysis == null || _analysis.MEMBERID != value.MEMBERID || _analysis.STDDATE != value.STDDATE)
                {
                    // Stored before the machine-code checks, so an early return below still
                    // records it. A later set with the same MEMBERID and STDDATE will then not
                    // revisit the card at all.
                    _analysis = value;
                    // Lowercased here, so every comparison in this setter uses lowercase codes
                    // such as "kr" and "en". GetDescription fetches the code again without
                    // lowercasing it.
                    var languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag).ToLower();
                    var version = Assembly.GetExecutingAssembly().GetName().Version;

                    // For these two machine codes the card is collapsed and the setter returns.
                    // BackgroundImage, Description and both margins are not touched and keep
                    // whatever the previous analysis produced.
                    if (_analysis.Machine.MachineCode.Equals("Mc") || _analysis.Machine.MachineCode.Equals("Md"))
                    {
                        VisibilityCardChildGrowth = Visibility.Collapsed;
                        return;
                    }

                    // Same early exit for three more machine codes; nothing else is recomputed for
                    // them.
                    if (_analysis.Machine.MachineCode.Equals("XT") || _analysis.Machine.MachineCode.Equals("X7") || _analysis.Machine.MachineCode.Equals("I3"))
                    {
                        VisibilityCardChildGrowth = Visibility.Collapsed;
                        return;
                    }

                    // Both IsKid overloads must return true: the one taking the analysis date and
                    // birthday, and the one taking the whole analysis. If either fails, the final
                    // else collapses the card and leaves the other properties unchanged.
                    if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday) && ManagerCommon.IsKid(_analysis))
                    {
                        // The stored gender is replaced by one of two resource strings,
                        // MaleForDatabase or FemaleForDatabase. Every image choice below then
                        // calls IsMale again on this normalized value, not on the raw gender.
                        var _userGender = _analysis.Gender;

                          if (IoCommon.IsMale(_userGender))
                              _userGender = Properties.Resources.MaleForDatabase;
                          else
                              _userGender = Properties.Resources.FemaleForDatabase;

                        // Made visible before any image or text is built. The setter of this
                        // property raises a notification only when the value actually changes.
                        VisibilityCardChildGrowth = Visibility.Visible;

                        // Korean grids depend on the program zone code and the machine's unit
                        // flag. Every other language uses one pair of images per language.
                        if (languageCode.Equals("kr"))
                        {
                            // Zone code 3 selects the "Rev4" month grids; any other zone uses the
                            // plain Korean grid at the outer else.
                            if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                            {
                                if (gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                                {
                                    // IsKgLb values 1 and 3 select the "ft" grid and all other
                                    // values the "cm" grid. The same flag is passed to ConvertKgLb
                                    // and ConvertInchToCm further down.
                                    if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                                    {
                                        // In each pair, the "b" image is used for male and the "g"
                                        // image for female.
                                        BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_b_ft_Rev4.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_g_ft_Rev4.png"));
                                    }
                                    else
                                    {
                                        BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_b_cm_Rev4.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_g_cm_Rev4.png"));
                                    }
                                }
                                else
                                {
                                    if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                                    {
                                        BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_b_ft.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_g_ft.png"));
                                    }
                                    else
                                    {
                                        BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_b_cm.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_month_graph_grid_g_cm.png"));
                                    }
                                }
                            }
                            else
                            {
                                // Korean grid outside zone 3; this one does not vary by unit.
                                BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g.png"));
                            }
                        }
                        else if (languageCode.Equals("en"))
                        {
                            // The English grid pair. The no, dk, se, sa, fi and cz branches below
                            // reuse it, and so does the final else.
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("de"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_ge.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_ge.png"));
                        }
                        else if (languageCode.Equals("jp"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_jp.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_jp.png"));
                        }
                        else if (languageCode.Equals("tw"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_tw.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_tw.png"));
                        }
                        else if (languageCode.Equals("cn"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_cn.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_cn.png"));
                        }
                        else if (languageCode.Equals("es"))
                        {
                            // es has its own grid images but no clamp or margin branch of its own
                            // further down. Its values are therefore clamped and positioned by the
                            // final else branches, the same as en.
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_es.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_es.png"));
                        }
                        else if (languageCode.Equals("ru"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_ru.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_ru.png"));
                        }
                        else if (languageCode.Equals("tr"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_tr.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_tr.png"));
                        }
                        else if (languageCode.Equals("nl"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_nl.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_nl.png"));
                        }
                        else if (languageCode.Equals("no"))
                        {
                            // no, dk, se, sa, fi and cz keep separate branches here but all load
                            // the English images.
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("dk"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("se"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("sa"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("fi"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("it"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_it.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_it.png"));
                        }
                        else if (languageCode.Equals("pl"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_pl.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_pl.png"));
                        }
                        else if (languageCode.Equals("cz"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }
                        else if (languageCode.Equals("fr"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_fr.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_fr.png"));
                        }
                        else if (languageCode.Equals("vn"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_vn.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_vn.png"));
                        }
                        else if (languageCode.Equals("th"))
                        {
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_th.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_th.png"));
                        }
                        else if (languageCode.Equals("pt"))
                        {
                            // pt, like es, has its own images but no clamp or margin branch, so
                            // its values fall through to the final else ranges.
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_pt.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_pt.png"));
                        }
                        else
                        {
                            // Any code without a branch above gets the English grid.
                            BackgroundImage = IoCommon.IsMale(_userGender) ? new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_b_en.png")) : new BitmapImage(new System.Uri("pack://application:,,,/Resources/bg_graph_grid_g_en.png"));
                        }

                        // The text is built from WeightForKiko and HeightForKiko, not from the
                        // converted and clamped weight and height used for the markers. Clamping
                        // below therefore never changes the Description.
                        Description = GetDescription(_analysis.Member.Name, _analysis.WeightForKiko, _analysis.HeightForKiko);

                        // Both values are converted according to the machine's IsKgLb flag. The
                        // clamp ranges below are the same whatever that flag is.
                        var weight = Common.ConvertKgLb(_analysis.Weight.Value, _analysis.Machine.IsKgLb);
                        var height = Common.ConvertInchToCm(_analysis.Height, _analysis.Machine.IsKgLb);
                        // Age comes from the member's birthday and the analysis date. After
                        // clamping it only affects the horizontal position in two cases: the age 5
                        // check and the CN0110 branch in CalculateEllipsePosition.
                        var age = Common.GetRealAge(_analysis.Member.Birthday, _analysis.AnalysisDate);

                        // Each language branch pins age, height and weight into fixed ranges
                        // before positioning, using if/else-if so each value changes at most once.
                        // Example for kr: a height of 70 becomes 75, a weight of 95 becomes 90,
                        // and an age of 0 becomes 1.
                        if (languageCode.Equals("kr"))
                        {
                            // Korean range: age 1 to 17, height 75 to 185, weight 10 to 90.
                            if (age < 1)
                            {
                                age = 1;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 75m)
                            {
                                height = 75m;
                            }
                            else if (height > 185m)
                            {
                                height = 185m;
                            }

                            if (weight < 10)
                            {
                                weight = 10;
                            }
                            else if (weight > 90)
                            {
                                weight = 90;
                            }
                        }
                        else if (languageCode.Equals("en"))
                        {
                            // en range: age 5 to 17, height 90 to 190, weight 15 to 100. de, ru,
                            // tr, nl, no, dk, se, sa, fi, it, pl, cz, fr, vn, th and the final
                            // else use exactly these bounds.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("de"))
                        {
                            // Same bounds as en.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("jp"))
                        {
                            // jp range: age 1 to 17, height 80 to 185, weight 10 to 90.
                            if (age < 1)
                            {
                                age = 1;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 80m)
                            {
                                height = 80;
                            }
                            else if (height > 185m)
                            {
                                height = 185;
                            }

                            if (weight < 10)
                            {
                                weight = 10;
                            }
                            else if (weight > 90)
                            {
                                weight = 90;
                            }
                        }
                        else if (languageCode.Equals("tw"))
                        {
                            // tw range: age 3 to 17, with the same height and weight bounds as jp.
                            if (age < 3)
                            {
                                age = 3;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 80m)
                            {
                                height = 80;
                            }
                            else if (height > 185m)
                            {
                                height = 185;
                            }

                            if (weight < 10)
                            {
                                weight = 10;
                            }
                            else if (weight > 90)
                            {
                                weight = 90;
                            }
                        }
                        else if (languageCode.Equals("cn"))
                        {
                            // cn range: age 1 to 18, height 75 to 185, weight 10 to 90. cn is the
                            // only branch whose upper age bound is 18.
                            if (age < 1)
                            {
                                age = 1;
                            }
                            else if (age > 18)
                            {
                                age = 18;
                            }

                            if (height < 75m)
                            {
                                height = 75;
                            }
                            else if (height > 185m)
                            {
                                height = 185;
                            }

                            if (weight < 10)
                            {
                                weight = 10;
                            }
                            else if (weight > 90)
                            {
                                weight = 90;
                            }
                        }
                        else if (languageCode.Equals("ru"))
                        {
                            // ru through th repeat the en bounds branch by branch.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("tr"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("nl"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("no"))
                        {
                            // Same en bounds.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("dk"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("se"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("sa"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("fi"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("it"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("pl"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("cz"))
                        {
                            // Same en bounds.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("fr"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("vn"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else if (languageCode.Equals("th"))
                        {
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }
                        else
                        {
                            // Any code without its own branch, including es and pt, is clamped to
                            // the en bounds.
                            if (age < 5)
                            {
                                age = 5;
                            }
                            else if (age > 17)
                            {
                                age = 17;
                            }

                            if (height < 90m)
                            {
                                height = 90;
                            }
                            else if (height > 190m)
                            {
                                height = 190;
                            }

                            if (weight < 15)
                            {
                                weight = 15;
                            }
                            else if (weight > 100)
                            {
                                weight = 100;
                            }
                        }

                        // Weight and height are cast to double for the pixel arithmetic; age stays
                        // an int.
                        CalculateEllipsePosition((double)weight, (double)height, age, languageCode);
                    }
                    else
                    {
                        // Not a child: the card is hidden, and the image, text and margins from
                        // the last child analysis stay in their fields.
                        VisibilityCardChildGrowth = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Backing fields for the bound properties below; the Analysis setter and
        /// CalculateEllipsePosition write them through their property setters.
        /// </summary>
        private BitmapImage _backgroundImage;
        private string _description;
        private Thickness _heightMargin;
        private Thickness _weightMargin;
        private Visibility _visibilityCardChildGrowth;

        /// <summary>
        /// Left pixel origin of the age axis. Every computed left margin subtracts 4 from it, so
        /// the leftmost possible marker position is 56.
        /// </summary>
        private readonly double _startMarginLeft = 60;
        /// <summary>
        /// Bottom origin of the weight marker for every language except kr and cn. The margin
        /// arithmetic again subtracts 4, giving 30 at the baseline weight.
        /// </summary>
        private readonly double _startMarginBottomEnWeight = 34;
        /// <summary>
        /// Bottom origin of the weight marker for kr and cn, which gives 55 at a weight of 10.
        /// </summary>
        private readonly double _startMarginBottomKoWeight = 59;
        /// <summary>
        /// Bottom origin of the height marker for kr and cn, which gives 131 at a height of 80.
        /// </summary>
        private readonly double _startMarginBottomKoHeight = 135;
        /// <summary>
        /// Bottom origin of the height marker for all other languages. It gives 106 at the baseline
        /// height: 80 for most languages, 75 for jp and tw.
        /// </summary>
        private readonly double _startMarginBottomEnHeight = 110;
        /// <summary>
        /// Lower and upper bounds read only by GetMarginBottom.
        /// </summary>
        private readonly double _graphMarginBottom = 34;
        private readonly double _graphMarginTopFromBottom = 685;

        /// <summary>
        /// Grid image behind the chart. It raises a notification on every set, even when the same
        /// image is assigned again. The string passed to RaisePropertyChanged must match the
        /// property name for bindings to refresh.
        /// </summary>
        public BitmapImage BackgroundImage
        {
            get { return _backgroundImage; }
            set
            {
                _backgroundImage = value;
                RaisePropertyChanged("BackgroundImage");
            }
        }

        /// <summary>
        /// Text shown on the card, as produced by GetDescription. It raises a notification on every
        /// set.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Margin that places the height marker. Left comes from age in months, bottom from height;
        /// top and right are always 0.
        /// </summary>
        public Thickness HeightMargin
        {
            get { return _heightMargin; }
            set
            {
                _heightMargin = value;
                RaisePropertyChanged("HeightMargin");
            }
        }

        /// <summary>
        /// Margin that places the weight marker. It shares its left value with HeightMargin.
        /// </summary>
        public Thickness WeightMargin
        {
            get { return _weightMargin; }
            set
            {
                _weightMargin = value;
                RaisePropertyChanged("WeightMargin");
            }
        }

        /// <summary>
        /// Only the Analysis setter can change this, because the setter is private.
        /// </summary>
        public Visibility VisibilityCardChildGrowth
        {
            get { return _visibilityCardChildGrowth; }
            private set
            {
                // The notification is skipped when the value does not change, unlike the other
                // setters in this class.
                if (_visibilityCardChildGrowth != value)
                {
                    _visibilityCardChildGrowth = value;
                    RaisePropertyChanged("VisibilityCardChildGrowth");
                }
            }
        }

        /// <summary>
        /// Builds the card text by classifying the two Kiko values into bands against a low and a
        /// high threshold, then formatting the matching resource template. The shared standard
        /// sheet is appended after a newline in every case.
        /// </summary>
        private string GetDescription(string name, int weightForKiko, int heightForKiko)
        {
            // Integer division truncates: a weightForKiko of 485 becomes 48 and one of 39 becomes
            // 3.
            var weight = weightForKiko / 10;
            var height = heightForKiko / 10;
            // Unlike the setter, this code is not lowercased. The KR test below uses ToUpper so
            // its casing does not matter, but the resource key names are built with the code
            // exactly as returned.
            var languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Manager.Properties.Settings.Default.LanguageTag);

            // Despite the name, minHeight is the low threshold for both weight and height.
            // highHeightStandard is likewise the high threshold for both.
            int highHeightStandard;
            int minHeight;

            // Korean machines choose their thresholds by ApVersion; every other language uses 97
            // and 3.
            if (languageCode.ToUpper().Equals("KR"))
            {
                // Substring(2) skips the first two characters, so an ApVersion of "KR0104"
                // compares "0104" and selects 97 and 3. Any other Korean version uses 99 and 1.
                if (_analysis.Machine.ApVersion.Substring(2).Equals("0104"))
                {
                    highHeightStandard = 97;
                    minHeight = 3;
                }
                else
                {
                    highHeightStandard = 99;
                    minHeight = 1;
                }
            }
            else
            {
                highHeightStandard = 97;
                minHeight = 3;
            }

            // The template keys are formed as a sheet name plus "_" plus the language code, so a
            // template has to exist for each code and sheet number that can be reached.
            var resManager = Properties.Resources.ResourceManager;

            // GetString returns null when no resource matches the key. Concatenating null adds
            // nothing, so the text would then end with just the newline.
            var _childGrowthStandardDescriptionSheet = resManager.GetString(string.Format("ChildGrowthStandardDescriptionSheet_{0}", languageCode));

            // Each value falls into one of three bands: below minHeight, from minHeight up to but
            // not including highHeightStandard, or at or above highHeightStandard. Sheets 1
            // through 9 cover all nine combinations. This first case is weight low with height
            // mid, and the template receives height as {0}.
            if (weight < minHeight && height >= minHeight && height < highHeightStandard)
            {
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet1_{0}", languageCode)), height) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight >= highHeightStandard && height >= minHeight && height < highHeightStandard)
            {
                // Weight high, height mid; the template receives height as {0}.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet2_{0}", languageCode)), height) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight >= minHeight && weight < highHeightStandard && height >= minHeight && height < highHeightStandard)
            {
                // Both values mid; height fills {0} and weight fills {1}. Example with thresholds
                // 97 and 3: Kiko values 500 and 250 become weight 50 and height 25, which selects
                // this sheet.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet3_{0}", languageCode)), height, weight) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight < minHeight && height < minHeight)
            {
                // Both low. string.Format is called with no arguments, so the template is still
                // parsed as a format string, and any literal brace in it must be doubled.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet4_{0}", languageCode))) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight >= highHeightStandard && height < minHeight)
            {
                // Weight high, height low; formatted without arguments.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet5_{0}", languageCode))) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight >= minHeight && weight < highHeightStandard && height < minHeight)
            {
                // Weight mid, height low; the template receives weight as {0}.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet6_{0}", languageCode)), weight) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight < minHeight && height >= highHeightStandard)
            {
                // Weight low, height high; formatted without arguments.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet7_{0}", languageCode))) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else if (weight >= highHeightStandard && height >= highHeightStandard)
            {
                // Both high; formatted without arguments.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet8_{0}", languageCode))) + "\n" + _childGrowthStandardDescriptionSheet;
            }
            else
            {
                // The only combination left is weight mid with height high; the template receives
                // weight as {0}.
                return string.Format(resManager.GetString(string.Format("ChildGrowthDescriptionSheet9_{0}", languageCode)), weight) + "\n" + _childGrowthStandardDescriptionSheet;
            }
        }

        /// <summary>
        /// Turns the clamped values into two margins. The left margin is shared by both markers and
        /// uses 30 px per year plus 2.5 px per extra month. The bottom margins use 25 px per 5
        /// units of weight or height above a per-language baseline, which is 5 px per unit.
        /// </summary>
        private void CalculateEllipsePosition(double weight, double height, int age, string languageCode)
        {
            // Computed from the clamped age, e.g. age 8 gives 56 + 7 * 30 = 266. The month-based
            // formula below replaces this value; only the cn CN0110 branch goes back to an
            // age-based formula.
            var marginLeft = _startMarginLeft - 4 + ((age - 1) * 30);
            var version = Assembly.GetExecutingAssembly().GetName().Version;

            var remainder = (float)0;

            var _realMonth = 0;

            // Month count between the member's birthday and the analysis date; it drives the
            // horizontal position for most languages.
            _realMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);

            // For every language except kr, a clamped age of 5 or less pins the month count to 60,
            // so the marker sits on the five-year column. Example: a jp child clamped to age 2 is
            // placed at 56 + 4 * 30 = 176.
            if (!languageCode.Equals("kr") && age <= 5)
            {
                _realMonth = 5 * 12;
            }

            // The multiplication is done in integers and then divided as float, giving 2.5 px per
            // month past the last whole year. Example: 100 months gives 4 * 30 / 12 = 10.
            remainder = ((_realMonth % 12) * 30) / (float)12;

            // Whole years come from integer division. Continuing the example, 100 months gives 56
            // + (8 - 1) * 30 + 10 = 276.
            marginLeft = _startMarginLeft - 4 + ((_realMonth / 12 - 1) * 30) + remainder;

            // Any month count below 12 yields at most 56 - 30 + 27.5, so it is raised to 56.
            // Example: 6 months gives 41, which becomes 56.
            if (marginLeft < _startMarginLeft - 4)
            {
                marginLeft = _startMarginLeft - 4;
            }

            // For cn, the value computed above is replaced in both branches below.
            if (languageCode.Equals("cn"))
            {
                // Only an exact ApVersion of "CN0110" uses whole years from the clamped age, which
                // for cn runs from 1 to 18, with no month remainder.
                if (_analysis.Machine.ApVersion.Equals("CN0110"))
                {
                    marginLeft = _startMarginLeft - 4 + ((age - 1) * 30);
                }
                else
                {
                    // Other cn versions recompute from the real month count, which undoes the
                    // 60-month pin applied earlier to ages of 5 or less. Example: 30 months gives
                    // 56 + 30 + 15 = 101.
                    _realMonth = Common.GetRealMonth(_analysis.Member.Birthday, _analysis.AnalysisDate);
                    remainder = ((_realMonth % 12) * 30) / (float)12;
                    marginLeft = _startMarginLeft - 4 + ((_realMonth / 12 - 1) * 30) + remainder;

                    if (marginLeft < _startMarginLeft - 4)
                    {
                        marginLeft = _startMarginLeft - 4;
                    }
                }
            }

            // Bottom offsets of the two markers; exactly one branch below sets both of them.
            var marginBottomWeight = (double)0;
            var marginBottomHeight = (double)0;

            // kr formula: weight 30 gives 55 + (20 / 5) * 25 = 155, and height 120 gives 131 + (40
            // / 5) * 25 = 331. At the clamp floor, height 75 gives 106, which is below the 131
            // origin.
            if (languageCode.Equals("kr"))
            {
                marginBottomWeight = _startMarginBottomKoWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomKoHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("en"))
            {
                // en formula with baselines of weight 10 and height 80: the clamp floors of 15 and
                // 90 give 55 and 156.
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("de"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("jp"))
            {
                // jp and tw use the non-Korean origins but lower baselines of weight 5 and height
                // 75. For example, weight 10 gives 30 + 25 = 55.
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 5) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 75) / (double)5 * 25);
            }
            else if (languageCode.Equals("tw"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 5) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 75) / (double)5 * 25);
            }
            else if (languageCode.Equals("cn"))
            {
                // cn uses the Korean origins and baselines, so it places markers exactly as kr
                // does.
                marginBottomWeight = _startMarginBottomKoWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomKoHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("ru"))
            {
                // ru through th repeat the en formula.
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("tr"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("nl"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("no"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("dk"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("se"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("sa"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("fi"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("it"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("pl"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("cz"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("fr"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("vn"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else if (languageCode.Equals("th"))
            {
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }
            else
            {
                // Codes without their own branch, including es and pt, use the en formula.
                marginBottomWeight = _startMarginBottomEnWeight - 4 + ((weight - 10) / (double)5 * 25);
                marginBottomHeight = _startMarginBottomEnHeight - 4 + ((height - 80) / (double)5 * 25);
            }

            // Thickness takes left, top, right and bottom in that order, so only the left and
            // bottom margins move the markers.
            WeightMargin = new Thickness(marginLeft, 0, 0, marginBottomWeight);
            HeightMargin = new Thickness(marginLeft, 0, 0, marginBottomHeight);
        }

        /// <summary>
        /// Pins a bottom margin using the two bounds fields. A value below 34 returns 30, a value
        /// above 685 returns 681, and anything in between is returned unchanged; e.g. 20 gives 30,
        /// 700 gives 681 and 200 gives 200.
        /// </summary>
        private double GetMarginBottom(double marginBottom)
        {
            if (marginBottom < _graphMarginBottom)
            {
                // 4 is subtracted from the lower bound here, the same offset the margin formulas
                // apply.
                return _graphMarginBottom - 4;
            }
            else if (marginBottom > _graphMarginTopFromBottom)
            {
                // The upper bound also has 4 subtracted.
                return _graphMarginTopFromBottom - 4;
            }
            else
            {
                return marginBottom;
            }
        }
    }
}
