/*
 * Keeps a table of field mappings for FA invoices, V7 registers and MAG warehouse documents. Each
 * entry ties a display name, a group and an operation or warehouse kind to a selectable tag. The
 * parameterless constructor copies the built-in table into Fields. The list constructor, reached
 * from FromXElement, then overlays saved Value strings onto that copy. The GetFields overloads
 * slice Fields by type, operation, kind and group and return the same FieldDef objects, so a Value
 * edited through a slice is what ToXElements later writes. GetHeaders and GetSetHeader turn slices
 * and groups into display captions.
 */
using Dokumenty = ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.DataModels.Others
{
    /// <summary>
    /// Holds the mapping for invoices (FA), VAT registers (V7) and warehouse documents (MAG). Each
    /// entry ties a display Name to a tag: DefaultValue is the built-in tag, Value is the current
    /// choice, and Suggestions are offered as alternatives. Name alone is not unique; the same Name
    /// recurs across operations, document types and MAG kinds.
    /// </summary>
    public class FieldSettings
    {
        /// <summary>
        /// The filters below return these same FieldDef instances, so changing Value on a filtered
        /// result changes this list.
        /// </summary>
        public List<FieldDef> Fields { get; set; }
        /// <summary>
        /// Fields ends up holding the whole built-in table in table order: 70 FA entries, 35 V7
        /// entries and 48 MAG entries, 153 in all. Fields has a public setter, so other code can
        /// put a different list in its place. Every filter and ToXElements then work on that list,
        /// because none of them read DefaultFields again. The list constructor chains here first,
        /// which is why it can walk Fields at once without building the defaults itself.
        /// </summary>
        public FieldSettings()
        {
            // DefaultFields builds a new list with new FieldDef objects on every read, so each
            // instance gets its own copies and edits never leak into later defaults.
            Fields = DefaultFields;
        }

        /// <summary>
        /// The this() call runs first, so Fields is already the full default set. Only entries
        /// known to the defaults survive; extra entries in the argument are dropped.
        /// </summary>
        public FieldSettings(List<FieldDef> fields) : this()
        {
            // The loop walks the defaults, not the loaded list. The result therefore always has
            // the default shape and order, whatever the input contains.
            foreach (var field in Fields)
            {
                // The lookup uses FieldDef.Equals. With duplicates in the argument, Find takes the
                // first match. A null argument throws here, because the default list is never
                // empty.
                var match = fields.Find(f => f.Equals(field));
                // Only Value is taken from the loaded entry; DefaultValue and Suggestions still
                // come from code. When nothing matches, Value keeps its default.
                field.Value = match?.Value ?? field.DefaultValue;
            }
        }

        /// <summary>
        /// Builds the distinct display names of the given fields, for use as headers.
        /// </summary>
        public static IEnumerable<string> GetHeaders(List<FieldDef> fields)
        {
            // Names go into a local list in the order of the argument, so the headers follow the
            // table order of whichever slice is passed. For GetFields(FA, Common) that is ten
            // entries, five Sell then five Buy, carrying the same five names twice. A null
            // argument throws as soon as the loop below starts. An empty list yields an empty
            // sequence, not null. The name strings are captured here before returning, so giving a
            // field a new Name afterwards does not change headers already produced.
            List<string> headers = new List<string>();

            // Only Name is read; Value, Operation, MAG and Set play no part. Slices from different
            // types or kinds can therefore be mixed, and their shared names merge into one header.
            // Passing GetFields(PZ) gives fourteen names before deduplication, among them "Nr
            // Dokumentu" from the Common group and "Nr dokumentu" from the Poz group. A null entry
            // in the argument throws on the Name read below.
            foreach (var field in fields)
            {
                // Distinct later compares with default string equality, which is exact and
                // case-sensitive. So "Nr Dokumentu" and "Nr dokumentu" stay as two headers, while
                // the PZ, WZ, RW and MM copies of "Kod towaru" collapse to one. A trailing space
                // or different diacritics in a Name would likewise give a separate header. A field
                // whose Name is null adds a null header here, and Distinct keeps a single null.
                headers.Add(field.Name);
            }

            // Names repeat between Sell and Buy entries, for example "Nr Dokumentu", so this
            // collapses them to one header each.
            return headers.Distinct();
        }

        /// <summary>
        /// Matches type, group and operation together, for example FA, Vat and Sell gives the
        /// eleven sale VAT amount entries.
        /// </summary>
        public List<FieldDef> GetFields(Dokumenty.JPKType jpk, FieldSet set, Operation op)
        {
            // An entry must match on all three keys. FA with Kh and Buy gives four entries:
            // contractor name, address, country and NIP, tagged P_3A, P_3B, P_5A and P_5B by
            // default. V7 with Header and Buy gives eight, the netto and VAT pairs for 23, 8, 5
            // and 0 percent. V7 with Vat gives an empty list, because V7 keeps its amounts in
            // Header. FindAll builds a new list, so adding or removing items in the result leaves
            // Fields as it was, while the items inside are shared.
            return Fields.FindAll(f => f.JPKType == jpk && f.Set == set && f?.Operation == op);
        }

        /// <summary>
        /// Ignores the group, so every Common, Kh, Netto, Vat, Header and Poz entry for that type
        /// and operation is returned.
        /// </summary>
        public List<FieldDef> GetFields(Dokumenty.JPKType jpk, Operation op)
        {
            // V7 with Sell gives nineteen entries in table order: six Common entries (LP, number,
            // two dates, payment term and payment date), four Kh, then nine Header amounts. V7
            // with Buy gives sixteen, because the Buy side has four Common entries and eight
            // Header entries. FA gives thirty-five for either operation: five Common, four Kh,
            // eleven Vat, eight Netto and seven Poz. The result mixes groups, so a caller building
            // sections should split it by Set or use the three-key overload.
            return Fields.FindAll(f => f.JPKType == jpk && f?.Operation == op);
        }

        /// <summary>
        /// MAG entries set MAG instead of Operation, so warehouse fields are picked by document
        /// kind. The JPKType check excludes FA and V7 entries, which leave MAG unset.
        /// </summary>
        public List<FieldDef> GetFields(Dokumenty.MAG magType)
        {
            // Results per kind are PZ fourteen, WZ twelve, RW eleven and MM eleven. The difference
            // comes from Common and Kh. PZ has a receipt date and three Kh entries (supplier,
            // invoice number and invoice date). WZ has an issue date and one Kh entry. RW and MM
            // have an issue date and no Kh entries. Every kind has the same seven Poz entries,
            // each with a tag ending in the kind's letters, such as KodTowaruWZ or CenaJednMM.
            return Fields.FindAll(f => f.JPKType == Dokumenty.JPKType.MAG && f?.MAG == magType);
        }
        /// <summary>
        /// Same as the overload above, narrowed to one group, for example PZ with Kh gives the
        /// supplier name, invoice number and invoice date.
        /// </summary>
        public List<FieldDef> GetFields(Dokumenty.MAG magType, FieldSet set)
        {
            // A kind with nothing in the group yields an empty list, not null. RW and MM with Kh
            // both return zero entries, so a caller drawing one section per group should expect
            // empty sections there. WZ with Kh gives one entry, the recipient tagged OdbiorcaWZ.
            // Common gives four entries for any kind: number, date, one receipt or issue date, and
            // value. Poz gives seven, in the order number, code, name, quantity, unit, unit price
            // and line value.
            return Fields.FindAll(f => f.JPKType == Dokumenty.JPKType.MAG && f != null && f.MAG == magType && f.Set == set);
        }

        /// <summary>
        /// No operation filter, so Sell and Buy entries come back together in list order.
        /// </summary>
        public List<FieldDef> GetFields(Dokumenty.JPKType jpk, FieldSet set)
        {
            // Within each group block the table lists Sell entries before Buy ones, and that is
            // the only reason Sell entries come first here. V7 with Common gives ten entries, six
            // Sell then four Buy, so the same Name appears twice. A caller that needs one row per
            // name can pass the result through GetHeaders. With MAG as the type, Operation is not
            // checked and all four warehouse kinds come back together; Poz, for example, returns
            // twenty-eight entries.
            return Fields.FindAll(f => f.JPKType == jpk && f.Set == set);
        }

        /// <summary>
        /// Spans every document type, so FA and V7 entries with the same operation and group are
        /// mixed in the result.
        /// </summary>
        public List<FieldDef> GetFields(Operation op, FieldSet set)
        {
            // Sell with Kh starts with FA's four contractor entries and continues with V7's four.
            // Each Name therefore appears once per document type with different tags, for example
            // P_3A and NazwaKontrahenta for the contractor name. Groups used by only one type
            // narrow the result. Vat and Netto hold only FA entries, and Header holds only V7
            // entries, so Sell with Header returns the nine V7 sale amounts in table order, from
            // netto 23% to netto ZW.
            return Fields.FindAll(f => f != null && f.Operation == op && f.Set == set);
        }

        /// <summary>
        /// Returns the Polish caption shown for each group of fields.
        /// </summary>
        public static string GetSetHeader(FieldSet set)
        {
            // The caption depends only on the enum value passed and reads no field, so it can be
            // called without any FieldSettings instance. Each of the six named groups maps to one
            // fixed caption below. Nothing in this class compares these strings, so changing a
            // caption changes only the displayed text, not which entries a filter selects.
            switch (set)
            {
                // Common is the only group that all three document types use. It holds five
                // entries per operation for FA, six Sell and four Buy entries for V7, and four
                // entries per warehouse kind for MAG.
                case FieldSet.Common:
                    return "Parametry główne";
                // Kh holds the contractor entries: four per operation for FA and for V7, three for
                // PZ and one for WZ. RW and MM have none, so a section under this caption would be
                // empty for those kinds.
                case FieldSet.Kh:
                    return "Kontrahenci";
                // Only FA uses Netto, with eight entries per operation covering 23, 8, 5, 4 and 0
                // percent, NP, OSS and ZW. V7 keeps its net amounts in Header instead, so a V7
                // slice never contains a Netto group.
                case FieldSet.Netto:
                    return "Wartości Netto";
                // Vat is also used only by FA, with eleven entries per operation. Six amounts are
                // in the invoice currency, for 23, 8, 5, 4 percent, OSS and 0 percent. Five
                // amounts are in PLN, and their tags end in W, such as P_14_1W.
                case FieldSet.Vat:
                    return "Wartości VAT";
                // Only V7 uses Header, which holds the net and VAT amount pairs. Sell has nine
                // entries, including a lone net amount for ZW, and Buy has eight, with tags from
                // the K_40 to K_50 range.
                case FieldSet.Header:
                    return "Wartości nagłówka";
                // Poz holds line-item fields for FA, seven per operation, and for MAG, seven per
                // warehouse kind. V7 has no Poz entries, so a V7 slice never reaches this caption.
                case FieldSet.Poz:
                    return "Pozycje";
                // Any group without a caption, including values added to FieldSet later, gets an
                // empty string instead of an exception.
                default:
                    // Every entry in the built-in table uses one of the six groups above. This
                    // branch is reached only when a caller passes some other value, such as an
                    // integer cast to FieldSet.
                    return "";
            }
        }

        /// <summary>
        /// This is the master list. Its order sets the order of Fields, of filtered results and of
        /// the saved XML. FA and V7 entries set Operation, while MAG entries set MAG instead.
        /// Adding an entry here is the only way a field can appear, because loading keeps just the
        /// Values of entries that match these.
        /// </summary>
        public static List<FieldDef> DefaultFields => new List<FieldDef>()
        {
            new FieldDef()
            {
                // Each entry below sets Name, DefaultValue, Value, JPKType, Set and Suggestions.
                // FA and V7 entries also set Operation, and warehouse entries set MAG. Each entry
                // starts with Value equal to DefaultValue. The blocks run FA, then V7, then MAG,
                // and within a group Sell comes before Buy, which is the order every filter
                // returns. "Nr Dokumentu" alone appears eight times: FA Sell and Buy, V7 Sell and
                // Buy, and once per warehouse kind, each with its own tag. FA uses the same tags
                // for both operations, for example P_2A here and in the Buy entry.
                Name = "Nr Dokumentu",
                DefaultValue = "P_2A",
                Value = "P_2A",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_2A"
                }
            },
            new FieldDef()
            {
                Name = "Kod Waluty",
                DefaultValue = "KodWaluty",
                Value = "KodWaluty",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "KodWaluty", "DomyslnyKodWaluty"
                }
            },
            new FieldDef()
            {
                Name = "Data wystawienia",
                DefaultValue = "P_1",
                Value = "P_1",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_1", "P_6"
                }
            },
            new FieldDef()
            {
                Name = "Data operacji",
                DefaultValue = "P_6",
                Value = "P_6",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_1", "P_6"
                }
            },
            new FieldDef()
            {
                Name = "Kwota brutto w walucie",
                DefaultValue = "P_15",
                Value = "P_15",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_15"
                }
            },


            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "P_2A",
                Value = "P_2A",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_2A"
                }
            },
            new FieldDef()
            {
                Name = "Kod Waluty",
                DefaultValue = "KodWaluty",
                Value = "KodWaluty",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "KodWaluty", "DomyslnyKodWaluty"
                }
            },
            new FieldDef()
            {
                Name = "Data wystawienia",
                DefaultValue = "P_1",
                Value = "P_1",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_1", "P_6"
                }
            },
            new FieldDef()
            {
                Name = "Data operacji",
                DefaultValue = "P_6",
                Value = "P_6",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_1", "P_6"
                }
            },
            new FieldDef()
            {
                Name = "Kwota brutto w walucie",
                DefaultValue = "P_15",
                Value = "P_15",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "P_15"
                }
            },



            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "P_3A",
                Value = "P_3A",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_3A"
                }
            },
            new FieldDef()
            {
                Name = "Adres",
                DefaultValue = "P_3B",
                Value = "P_3B",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_3B"
                }
            },
            new FieldDef()
            {
                Name = "Kraj",
                DefaultValue = "P_5A",
                Value = "P_5A",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_5A"
                }
            },
            new FieldDef()
            {
                Name = "NIP",
                DefaultValue = "P_5B",
                Value = "P_5B",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_5B"
                }
            },

            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "P_3A",
                Value = "P_3A",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_3A"
                }
            },
            new FieldDef()
            {
                Name = "Adres",
                DefaultValue = "P_3B",
                Value = "P_3B",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_3B"
                }
            },
            new FieldDef()
            {
                Name = "Kraj",
                DefaultValue = "P_5A",
                Value = "P_5A",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_5A"
                }
            },
            new FieldDef()
            {
                Name = "NIP",
                DefaultValue = "P_5B",
                Value = "P_5B",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "P_5B"
                }
            },

            new FieldDef()
            {
                Name = "Kwota VAT 23%",
                DefaultValue = "P_14_1",
                Value = "P_14_1",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8%",
                DefaultValue = "P_14_2",
                Value = "P_14_2",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5%",
                DefaultValue = "P_14_3",
                Value = "P_14_3",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 4%",
                DefaultValue = "P_14_4",
                Value = "P_14_4",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                 Name = "Kwota VAT OSS",
                 DefaultValue = "P_14_5",
                 Value = "P_14_5",
                 Operation = Operation.Sell,
                 JPKType = Dokumenty.JPKType.FA,
                 Set = FieldSet.Vat,
                 Suggestions = new List<string>()
                 {
                     "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                 }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0%",
                DefaultValue = "P_14_6",
                Value = "P_14_6",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 23% PLN",
                DefaultValue = "P_14_1W",
                Value = "P_14_1W",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8% PLN",
                DefaultValue = "P_14_2W",
                Value = "P_14_2W",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5% PLN",
                DefaultValue = "P_14_3W",
                Value = "P_14_3W",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
             new FieldDef()
            {
                Name = "Kwota VAT 4% PLN",
                DefaultValue = "P_14_4W",
                Value = "P_14_4W",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0% PLN",
                DefaultValue = "P_14_6W",
                Value = "P_14_6W",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },

            new FieldDef()
            {
                Name = "Kwota VAT 23%",
                DefaultValue = "P_14_1",
                Value = "P_14_1",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8%",
                DefaultValue = "P_14_2",
                Value = "P_14_2",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5%",
                DefaultValue = "P_14_3",
                Value = "P_14_3",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 4%",
                DefaultValue = "P_14_4",
                Value = "P_14_4",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT OSS",
                DefaultValue = "P_14_5",
                Value = "P_14_5",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0%",
                DefaultValue = "P_14_6",
                Value = "P_14_6",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1", "P_14_2", "P_14_3", "P_14_4", "P_14_5", "P_14_6","P_14_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 23% PLN",
                DefaultValue = "P_14_1W",
                Value = "P_14_1W",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8% PLN",
                DefaultValue = "P_14_2W",
                Value = "P_14_2W",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5% PLN",
                DefaultValue = "P_14_3W",
                Value = "P_14_3W",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
             new FieldDef()
            {
                Name = "Kwota VAT 4% PLN",
                DefaultValue = "P_14_4W",
                Value = "P_14_4W",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0% PLN",
                DefaultValue = "P_14_6W",
                Value = "P_14_6W",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Vat,
                Suggestions = new List<string>()
                {
                    "P_14_1W", "P_14_2W", "P_14_3W", "P_14_4W", "P_14_5W", "P_14_6W","P_14_7W"
                }
            },

            new FieldDef()
            {
                Name = "Kwota netto 23%",
                DefaultValue = "P_13_1",
                Value = "P_13_1",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 8%",
                DefaultValue = "P_13_2",
                Value = "P_13_2",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 5%",
                DefaultValue = "P_13_3",
                Value = "P_13_3",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 4%",
                DefaultValue = "P_13_4",
                Value = "P_13_4",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 0%",
                DefaultValue = "P_13_6",
                Value = "P_13_6",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto NP",
                DefaultValue = "P_13_5",
                Value = "P_13_5",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto OSS",
                DefaultValue = "P_13_8",
                Value = "P_13_8",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7", "P_13_8"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto ZW",
                DefaultValue = "P_13_7",
                Value = "P_13_7",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },

            new FieldDef()
            {
                Name = "Kwota netto 23%",
                DefaultValue = "P_13_1",
                Value = "P_13_1",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 8%",
                DefaultValue = "P_13_2",
                Value = "P_13_2",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 5%",
                DefaultValue = "P_13_3",
                Value = "P_13_3",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 4%",
                DefaultValue = "P_13_4",
                Value = "P_13_4",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 0%",
                DefaultValue = "P_13_6",
                Value = "P_13_6",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto NP",
                DefaultValue = "P_13_5",
                Value = "P_13_5",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto OSS",
                DefaultValue = "P_13_8",
                Value = "P_13_8",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7", "P_13_8"
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto ZW",
                DefaultValue = "P_13_7",
                Value = "P_13_7",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Netto,
                Suggestions = new List<string>()
                {
                    "P_13_1", "P_13_2", "P_13_3", "P_13_4", "P_13_5", "P_13_6", "P_13_7"
                }
            },


            new FieldDef()
            {
                Name = "Nazwa pozycji",
                DefaultValue = "P_7",
                Value = "P_7",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_7"
                }
            },
            new FieldDef()
            {
                Name = "jm",
                DefaultValue = "P_8A",
                Value = "P_8A",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_8A"
                }
            },
            new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "P_8B",
                Value = "P_8B",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_8B"
                }
            },
            new FieldDef()
            {
                Name = "Cena netto",
                DefaultValue = "P_9A",
                Value = "P_9A",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_9A"
                }
            },
            new FieldDef()
            {
                Name = "Wartość netto",
                DefaultValue = "P_11",
                Value = "P_11",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_11", "P_11A"
                }
            },
            new FieldDef()
            {
                Name = "Stawka VAT",
                DefaultValue = "P_12",
                Value = "P_12",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_12"
                }
            },
            new FieldDef()
            {
                Name = "Stawka VAT OSS",
                DefaultValue = "P_12_XII",
                Value = "P_12_XII",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_12_XII"
                }
            },




            new FieldDef()
            {
                Name = "Nazwa pozycji",
                DefaultValue = "P_7",
                Value = "P_7",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_7"
                }
            },
            new FieldDef()
            {
                Name = "jm",
                DefaultValue = "P_8A",
                Value = "P_8A",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_8A"
                }
            },
            new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "P_8B",
                Value = "P_8B",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_8B"
                }
            },
            new FieldDef()
            {
                Name = "Cena netto",
                DefaultValue = "P_9A",
                Value = "P_9A",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_9A"
                }
            },
            new FieldDef()
            {
                Name = "Wartość netto",
                DefaultValue = "P_11",
                Value = "P_11",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_11", "P_11A"
                }
            },
            new FieldDef()
            {
                Name = "Stawka VAT",
                DefaultValue = "P_12",
                Value = "P_12",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_12"
                }
            },
            new FieldDef()
            {
                Name = "Stawka VAT OSS",
                DefaultValue = "P_12_XII",
                Value = "P_12_XII",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.FA,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "P_12_XII"
                }
            },


            new FieldDef()
            {
                Name = "LP",
                DefaultValue = "LpSprzedazy",
                Value = "LpSprzedazy",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "LpSprzedazy"
                }
            },
            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "DowodSprzedazy",
                Value = "DowodSprzedazy",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DowodSprzedazy"
                }
            },
            new FieldDef()
            {
                Name = "Data wystawienia",
                DefaultValue = "DataWystawienia",
                Value = "DataWystawienia",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWystawienia", "DataSprzedazy"
                }
            },
            new FieldDef()
            {
                Name = "Data operacji",
                DefaultValue = "DataSprzedazy",
                Value = "DataSprzedazy",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataSprzedazy", "DataWystawienia"
                }
            },
            new FieldDef()
            {
                Name = "Termin płatności",
                DefaultValue = "TerminPlatnosci",
                Value = "TerminPlatnosci",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "TerminPlatnosci", "DataZaplaty"
                }
            },
            new FieldDef()
            {
                Name = "Data Zapłaty",
                DefaultValue = "DataZaplaty",
                Value = "DataZaplaty",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataZaplaty", "TerminPlatnosci"
                }
            },


            new FieldDef()
            {
                Name = "LP",
                DefaultValue = "LpZakupu",
                Value = "LpZakupu",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "LpZakupu"
                }
            },
            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "DowodZakupu",
                Value = "DowodZakupu",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DowodZakupu"
                }
            },
            new FieldDef()
            {
                Name = "Data wystawienia",
                DefaultValue = "DataWplywu",
                Value = "DataWplywu",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWplywu", "DataZakupu"
                }
            },
            new FieldDef()
            {
                Name = "Data operacji",
                DefaultValue = "DataZakupu",
                Value = "DataZakupu",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataZakupu", "DataWplywu"
                }
            },

            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "NazwaKontrahenta",
                Value = "NazwaKontrahenta",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "NazwaKontrahenta"
                }
            },
            new FieldDef()
            {
                Name = "NIP",
                DefaultValue = "NrKontrahenta",
                Value = "NrKontrahenta",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "NrKontrahenta"
                }
            },
            new FieldDef()
            {
                Name = "Adres",
                DefaultValue = "AdresKontrahenta",
                Value = "AdresKontrahenta",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "AdresKontrahenta"
                }
            },
            new FieldDef()
            {
                Name = "Kraj",
                DefaultValue = "KodKrajuNadaniaTIN",
                Value = "KodKrajuNadaniaTIN",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "KodKrajuNadaniaTIN"
                }
            },

            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "NazwaDostawcy",
                Value = "NazwaDostawcy",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "NazwaDostawcy"
                }
            },
            new FieldDef()
            {
                Name = "NIP",
                DefaultValue = "NrDostawcy",
                Value = "NrDostawcy",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "NrDostawcy"
                }
            },
            new FieldDef()
            {
                Name = "Adres",
                DefaultValue = "AdresDostawcy",
                Value = "AdresDostawcy",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "AdresDostawcy"
                }
            },
            new FieldDef()
            {
                Name = "Kraj",
                DefaultValue = "KodKrajuNadaniaTIN",
                Value = "KodKrajuNadaniaTIN",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "KodKrajuNadaniaTIN"
                }
            },

            // SPRZEDAZ
            new FieldDef()
            {
                Name = "Kwota netto 23%",
                DefaultValue = "K_19",
                Value = "K_19",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_15", "K_17", "K_19", "K_21", "K_23",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 23%",
                DefaultValue = "K_20",
                Value = "K_20",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_16", "K_18", "K_20", "K_22", "K_24", "K_26",
                }
            },


            new FieldDef()
            {
                Name = "Kwota netto 8%",
                DefaultValue = "K_17",
                Value = "K_17",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_15", "K_17", "K_19", "K_21", "K_23",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8%",
                DefaultValue = "K_18",
                Value = "K_18",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                     "K_16", "K_18", "K_20", "K_22", "K_24", "K_26",
                }
            },

            new FieldDef()
            {
                Name = "Kwota netto 5%",
                DefaultValue = "K_15",
                Value = "K_15",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_13", "K_15", "K_17", "K_19", "K_21", "K_23",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5%",
                DefaultValue = "K_16",
                Value = "K_16",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                     "K_14", "K_16", "K_16", "K_18", "K_20", "K_22", "K_24", "K_26",
                }
            },

            new FieldDef()
            {
                Name = "Kwota netto 0%",
                DefaultValue = "K_13",
                Value = "K_13",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_13", "K_15", "K_17", "K_19", "K_21", "K_23",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0%",
                DefaultValue = "K_14",
                Value = "K_14",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_14", "K_16", "K_16", "K_18", "K_20", "K_22", "K_24", "K_26",
                }
            },

            new FieldDef()
            {
                Name = "Kwota netto ZW",
                DefaultValue = "K_10",
                Value = "K_10",
                Operation = Operation.Sell,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_10", "K_12", "K_14", "K_16"
                }
            },


            // ZAKUP
            new FieldDef()
            {
                Name = "Kwota netto 23%",
                DefaultValue = "K_42",
                Value = "K_42",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 23%",
                DefaultValue = "K_43",
                Value = "K_43",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 8%",
                DefaultValue = "K_45",
                Value = "K_45",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 8%",
                DefaultValue = "K_46",
                Value = "K_46",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 5%",
                DefaultValue = "K_47",
                Value = "K_47",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                     "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 5%",
                DefaultValue = "K_48",
                Value = "K_48",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                     "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota netto 0%",
                DefaultValue = "K_49",
                Value = "K_49",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                    "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },
            new FieldDef()
            {
                Name = "Kwota VAT 0%",
                DefaultValue = "K_50",
                Value = "K_50",
                Operation = Operation.Buy,
                JPKType = Dokumenty.JPKType.V7,
                Set = FieldSet.Header,
                Suggestions = new List<string>()
                {
                     "K_40", "K_41", "K_42", "K_43", "K_44", "K_45", "K_46", "K_47", "K_48", "K_49", "K_50",
                }
            },


            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "NumerPZ",
                Value = "NumerPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "NumerPZ"
                }
            },
            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "NumerWZ",
                Value = "NumerWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "NumerWZ"
                }
            },
            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "NumerRW",
                Value = "NumerRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "NumerRW"
                }
            },
            new FieldDef()
            {
                Name = "Nr Dokumentu",
                DefaultValue = "NumerMM",
                Value = "NumerMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "NumerMM"
                }
            },
            new FieldDef()
            {
                Name = "Data",
                DefaultValue = "DataPZ",
                Value = "DataPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataPZ"
                }
            },
            new FieldDef()
            {
                Name = "Data",
                DefaultValue = "DataWZ",
                Value = "DataWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWZ"
                }
            },
            new FieldDef()
            {
                Name = "Data",
                DefaultValue = "DataRW",
                Value = "DataRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataRW"
                }
            },
            new FieldDef()
            {
                Name = "Data",
                DefaultValue = "DataMM",
                Value = "DataMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataMM"
                }
            },
            new FieldDef()
            {
                Name = "Data otrzymania",
                DefaultValue = "DataOtrzymaniaPZ",
                Value = "DataOtrzymaniaPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataOtrzymaniaPZ"
                }
            },
            new FieldDef()
            {
                Name = "Data wydania",
                DefaultValue = "DataWydaniaWZ",
                Value = "DataWydaniaWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWydaniaWZ"
                }
            },
            new FieldDef()
            {
                Name = "Data wydania",
                DefaultValue = "DataWydaniaRW",
                Value = "DataWydaniaRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWydaniaRW"
                }
            },
            new FieldDef()
            {
                Name = "Data wydania",
                DefaultValue = "DataWydaniaMM",
                Value = "DataWydaniaMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "DataWydaniaMM"
                }
            },
            new FieldDef()
            {
                Name = "Wartość",
                DefaultValue = "WartoscPZ",
                Value = "WartoscPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "WartoscPZ"
                }
            },
            new FieldDef()
            {
                Name = "Wartość",
                DefaultValue = "WartoscWZ",
                Value = "WartoscWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "WartoscWZ"
                }
            },
            new FieldDef()
            {
                Name = "Wartość",
                DefaultValue = "WartoscRW",
                Value = "WartoscRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "WartoscRW"
                }
            },
            new FieldDef()
            {
                Name = "Wartość",
                DefaultValue = "WartoscMM",
                Value = "WartoscMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Common,
                Suggestions = new List<string>()
                {
                    "WartoscMM"
                }
            },

            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "Dostawca",
                Value = "Dostawca",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "Dostawca"
                }
            },
             new FieldDef()
            {
                Name = "Numer Fa",
                DefaultValue = "NumerFaPZ",
                Value = "NumerFaPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "NumerFaPZ"
                }
            },
             new FieldDef()
            {
                Name = "Data Fa",
                DefaultValue = "DataFaPZ",
                Value = "DataFaPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "DataFaPZ"
                }
            },
            new FieldDef()
            {
                Name = "Nazwa kontrahenta",
                DefaultValue = "OdbiorcaWZ",
                Value = "OdbiorcaWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Kh,
                Suggestions = new List<string>()
                {
                    "OdbiorcaWZ"
                }
            },

            new FieldDef()
            {
                Name = "Nr dokumentu",
                DefaultValue = "Numer2PZ",
                Value = "Numer2PZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "Numer2PZ"
                }
            },
            new FieldDef()
            {
                Name = "Nr dokumentu",
                DefaultValue = "Numer2WZ",
                Value = "Numer2WZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "Numer2WZ"
                }
            },
            new FieldDef()
            {
                Name = "Nr dokumentu",
                DefaultValue = "Numer2RW",
                Value = "Numer2RW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "Numer2RW"
                }
            },
            new FieldDef()
            {
                Name = "Nr dokumentu",
                DefaultValue = "Numer2MM",
                Value = "Numer2MM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "Numer2MM"
                }
            },

            new FieldDef()
            {
                Name = "Kod towaru",
                DefaultValue = "KodTowaruPZ",
                Value = "KodTowaruPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "KodTowaruPZ"
                }
            },
             new FieldDef()
            {
                Name = "Kod towaru",
                DefaultValue = "KodTowaruWZ",
                Value = "KodTowaruWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "KodTowaruWZ"
                }
            },
             new FieldDef()
            {
                Name = "Kod towaru",
                DefaultValue = "KodTowaruRW",
                Value = "KodTowaruRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "KodTowaruRW"
                }
            },
            new FieldDef()
            {
                Name = "Kod towaru",
                DefaultValue = "KodTowaruMM",
                Value = "KodTowaruMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "KodTowaruMM"
                }
            },

            new FieldDef()
            {
                Name = "Nazwa towaru",
                DefaultValue = "NazwaTowaruPZ",
                Value = "NazwaTowaruPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "NazwaTowaruPZ"
                }
            },
             new FieldDef()
            {
                Name = "Nazwa towaru",
                DefaultValue = "NazwaTowaruWZ",
                Value = "NazwaTowaruWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "NazwaTowaruWZ"
                }
            },
             new FieldDef()
            {
                Name = "Nazwa towaru",
                DefaultValue = "NazwaTowaruRW",
                Value = "NazwaTowaruRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "NazwaTowaruRW"
                }
            },
            new FieldDef()
            {
                Name = "Nazwa towaru",
                DefaultValue = "NazwaTowaruMM",
                Value = "NazwaTowaruMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "NazwaTowaruMM"
                }
            },

            new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "IloscPrzyjetaPZ",
                Value = "IloscPrzyjetaPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "IloscPrzyjetaPZ"
                }
            },
             new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "IloscWydanaWZ",
                Value = "IloscWydanaWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "IloscWydanaWZ"
                }
            },
            new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "IloscWydanaRW",
                Value = "IloscWydanaRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "IloscWydanaRW"
                }
            },
            new FieldDef()
            {
                Name = "Ilość",
                DefaultValue = "IloscWydanaMM",
                Value = "IloscWydanaMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "IloscWydanaMM"
                }
            },

            new FieldDef()
            {
                Name = "Jednostka miary",
                DefaultValue = "JednostkaMiaryPZ",
                Value = "JednostkaMiaryPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "JednostkaMiaryPZ"
                }
            },
             new FieldDef()
            {
                Name = "Jednostka miary",
                DefaultValue = "JednostkaMiaryWZ",
                Value = "JednostkaMiaryWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "JednostkaMiaryWZ"
                }
            },
             new FieldDef()
            {
                Name = "Jednostka miary",
                DefaultValue = "JednostkaMiaryRW",
                Value = "JednostkaMiaryRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "JednostkaMiaryRW"
                }
            },
            new FieldDef()
            {
                Name = "Jednostka miary",
                DefaultValue = "JednostkaMiaryMM",
                Value = "JednostkaMiaryMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "JednostkaMiaryMM"
                }
            },

            new FieldDef()
            {
                Name = "Cena jednostkowa",
                DefaultValue = "CenaJednPZ",
                Value = "CenaJednPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "CenaJednPZ"
                }
            },
            new FieldDef()
            {
                Name = "Cena jednostkowa",
                DefaultValue = "CenaJednWZ",
                Value = "CenaJednWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "CenaJednWZ"
                }
            },
            new FieldDef()
            {
                Name = "Cena jednostkowa",
                DefaultValue = "CenaJednRW",
                Value = "CenaJednRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "CenaJednRW"
                }
            },
            new FieldDef()
            {
                Name = "Cena jednostkowa",
                DefaultValue = "CenaJednMM",
                Value = "CenaJednMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "CenaJednMM"
                }
            },

            new FieldDef()
            {
                Name = "Wartość pozycji",
                DefaultValue = "WartoscPozycjiPZ",
                Value = "WartoscPozycjiPZ",
                MAG = Dokumenty.MAG.PZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "WartoscPozycjiPZ"
                }
            },
            new FieldDef()
            {
                Name = "Wartość pozycji",
                DefaultValue = "WartoscPozycjiWZ",
                Value = "WartoscPozycjiWZ",
                MAG = Dokumenty.MAG.WZ,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "WartoscPozycjiWZ"
                }
            },
            new FieldDef()
            {
                Name = "Wartość pozycji",
                DefaultValue = "WartoscPozycjiRW",
                Value = "WartoscPozycjiRW",
                MAG = Dokumenty.MAG.RW,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "WartoscPozycjiRW"
                }
            },
            new FieldDef()
            {
                Name = "Wartość pozycji",
                DefaultValue = "WartoscPozycjiMM",
                Value = "WartoscPozycjiMM",
                MAG = Dokumenty.MAG.MM,
                JPKType = Dokumenty.JPKType.MAG,
                Set = FieldSet.Poz,
                Suggestions = new List<string>()
                {
                    "WartoscPozycjiMM"
                }
            },
        };

        /// <summary>
        /// Expects node to have one child per field, in the shape produced by ToXElements. Every
        /// child element is parsed, with no filtering by name.
        /// </summary>
        public static FieldSettings FromXElement(XElement node)
        {
            // A null node throws on the Elements call below. A node with no child elements gives
            // an empty list, and the constructor then leaves every Value at its default, so an
            // empty settings section loads as the built-in table.
            List<FieldDef> fields = new List<FieldDef>();
            // Elements returns child elements only, so comments and text between them are skipped.
            // The order of the children does not affect the result, because the constructor looks
            // each default up in this list instead of reading it in sequence. A saved file with
            // more, fewer or reordered children still loads into exactly the 153 built-in entries.
            foreach (XElement element in node.Elements())
            {
                // Entries parsed here are used only for matching and their Value. Unknown or stale
                // ones are discarded by the constructor.
                fields.Add(FieldDef.FromXElement(element));
            }
            // Merging onto the defaults means a file saved before a field existed still loads; the
            // new field just keeps its default Value.
            return new FieldSettings(fields);
        }

        /// <summary>
        /// Produces one element per field in Fields order, which is the shape FromXElement reads
        /// back.
        /// </summary>
        public List<XElement> ToXElements()
        {
            // Only the child elements are returned, with no wrapping parent. The caller chooses
            // the parent element and passes that same parent to FromXElement when loading. The
            // list is new on each call, and its length equals Fields.Count, which is 153 for the
            // built-in table.
            List<XElement> elements = new List<XElement>();
            // Every entry is written, including those whose Value still equals DefaultValue, so a
            // saved section lists the whole table rather than only the changes. Entries of all
            // three document types go into the same flat sequence, and nothing here marks where FA
            // ends and V7 or MAG begins.
            foreach (FieldDef field in Fields)
            {
                // FieldDef.ToXElement decides what each element contains. Loading works only if
                // FieldDef.FromXElement reads that same shape and the parsed object matches one of
                // the defaults, so that its Value is kept.
                elements.Add(field.ToXElement());
            }
            // Adding the returned list to a parent XElement keeps this order, so the saved XML
            // follows the table order of Fields.
            return elements;
        }
    }
}
