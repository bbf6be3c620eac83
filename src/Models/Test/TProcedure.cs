/*
 * Keeps a procedure catalogue and trainee logbook entries in memory behind IProcedure, using two
 * static lists that every instance shares. The first construction seeds 124 active procedures in
 * four categories. The first construction that finds the logbook null also seeds two entries for
 * each active trainee, taken from a DataManager. Add and Update fill missing Procedure, Trainee,
 * Assessor and hospital objects from their ids, looking them up in a fresh DataManager, and then
 * store the caller's own objects. Delete and Update leave approved entries alone, and the query
 * methods filter with object.Equals and return new lists that hold the stored objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.ViewModels.Admin;
using ProjectXEDWeb.ViewModels.Organisation;
using ProjectXEDWeb.ViewModels.Procedure;
using static ProjectXEDWeb.ViewModels.BaseViewModel;

namespace ProjectXEDWeb.Models.Test
{
    /// <summary>
    /// All state lives in the two static fields, so any number of TProcedure instances read and
    /// change the same catalogue and logbook. Constructing an instance is what seeds them, so every
    /// member assumes a constructor has run at least once.
    /// </summary>
    public class TProcedure : IProcedure
    {
        /// <summary>
        /// The procedure catalogue. It is filled once by the first constructor call and never
        /// cleared here. Procedures returns this same list object, and trainee seeding reads its
        /// first two items by position.
        /// </summary>
        private static List<ProcedureViewModel> procs;
        /// <summary>
        /// Logbook entries for every trainee, shared by all instances. Add appends to it and Update
        /// replaces items in place. Delete removes entries that are not approved.
        /// </summary>
        private static List<ProcedureTraineeViewModel> _procsTrainee; 

        /// <summary>
        /// Each static list is seeded only while it is null, so a later construction rebuilds
        /// nothing. The catalogue is always filled first, because the logbook seed reads procs[0]
        /// and procs[1].
        /// </summary>
        public TProcedure()
        {
            // The whole catalogue is built inside this check, so it exists once for the life of
            // the static field, and any change made through Procedures() lasts for that same
            // period.
            if (procs == null) {
                procs = new List<ProcedureViewModel>();

                // Keep the A1 and A2 entries as the first two Add calls. The logbook seed below
                // takes procs[0] and procs[1] by index, so putting another entry first changes
                // which procedures every seeded trainee gets. No Id is a literal here; each comes
                // from NewIdStartingWithAlpha at seeding time, so callers should read an Id from
                // this list rather than write one into code.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A1",
                    ProcedureSkill = "Airway Direct Laryngoscopy",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A2",
                    ProcedureSkill = "Airway Emergency replacement of blocked or dislodged tracheostomy tube",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A3",
                    ProcedureSkill = "Airway Flexible - Fibreoptic",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A4",
                    ProcedureSkill = "Airway Insertion - Cricothyroid needle",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A5",
                    ProcedureSkill = "Airway Insertion - Laryngeal mask airway",
                    Active = true,Category = "Airway"
                });
                // Every ProcedureSkill text begins with its Category text, as here with "Airway
                // ...". The Category property holds that same text separately, and it is the
                // property that is set for each entry.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A6",
                    ProcedureSkill = "Airway Insertion - Seldinger / needle or surgical cricothyroidotomy",
                    Active = true,
                    Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A7",
                    ProcedureSkill = "Airway Intubation",
                    Active = true,
                    Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A8",
                    ProcedureSkill = "Airway Orthopaedics - Maintain In Line Stabiisation during airway intervention",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A9",
                    ProcedureSkill = "Airway Percutaneous Tracheostomy",
                    Active = true,
                    Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A10",
                    ProcedureSkill = "Airway Use of an additional difficult airway device",
                    Active = true,Category = "Airway"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "A11",
                    ProcedureSkill = "Airway Video laryngoscopy and associated devices e.g. optical stylet",
                    Active = true,Category = "Airway"
                });

                // The Breathing group runs from B1 to B12 and sits directly after the eleven
                // Airway entries, so list position and IDCode order agree within this group.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B1",
                    ProcedureSkill = "Breathing Drainage of pleural effusion",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B2",
                    ProcedureSkill = "Breathing Jet insufflation",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B3",
                    ProcedureSkill = "Breathing Microcatheter insertion",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B4",
                    ProcedureSkill = "Breathing Needle decompression of pneumothorax",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B5",
                    ProcedureSkill = "Breathing Needle thoroacentisis",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B6",
                    ProcedureSkill = "Breathing Thoracostomy - Tube",
                    Active = true,
                    Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B7",
                    ProcedureSkill = "Breathing Thoroacostomy - Decompressive",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B8",
                    ProcedureSkill = "Breathing Use of non-invasive ventilation device - Adult",
                    Active = true, Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B9",
                    ProcedureSkill = "Breathing Use of non-invasive ventilation device - Child",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B10",
                    ProcedureSkill = "Breathing Use of non self-inflating bag for ventilation / Bag valve mask ventilation",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B11",
                    ProcedureSkill = "Breathing Use of non self inflating bag",
                    Active = true,Category = "Breathing"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "B12",
                    ProcedureSkill = "Breathing Use of self-inflating bag for ventilation",
                    Active = true,Category = "Breathing"
                });
                // The Circulation group holds twenty entries, C1 to C20, in code order. C20 comes
                // last even though its skill text would not sort last.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C1",
                    ProcedureSkill = "Circulation Cardiac procedures - External cardiac pacing",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C2",
                    ProcedureSkill = "Circulation Cardiac procedures - Pericardiocentesis",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C3",
                    ProcedureSkill = "Circulation Central vascular access - Ultrasound guided",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C4",
                    ProcedureSkill = "Circulation DC Cardioversion",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C5",
                    ProcedureSkill = "Circulation Defibrillation / cardioversion",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C6",
                    ProcedureSkill = "Circulation External Chest Compressions - Adult, child or Infant",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C7",
                    ProcedureSkill = "Circulation Insertion of temporary pacing wire",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C8",
                    ProcedureSkill = "Circulation Newly born resuscitation",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C9",
                    ProcedureSkill = "Circulation Paediatric peripheral intravenous access",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C10",
                    ProcedureSkill = "Circulation Peripheral vascular access - Ultrasound guided",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C11",
                    ProcedureSkill = "Circulation Resuscitative thoracotomy",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C12",
                    ProcedureSkill = "Circulation Vascular access - Arterial access",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C13",
                    ProcedureSkill = "Circulation Vascular access - Central venous",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C14",
                    ProcedureSkill = "Circulation Vascular access - Intraosseous",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C15",
                    ProcedureSkill = "Circulation Vascular access - Large bore intravenous : > 14G / Insertion of a rapid infusion catheter",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C16",
                    ProcedureSkill = "Circulation Vascular access - Paediatric venous access : age < 2 yo",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C17",
                    ProcedureSkill = "Circulation Vascular access - Picc",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C18",
                    ProcedureSkill = "Circulation Vascular access - Umbilical vein",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C19",
                    ProcedureSkill = "Circulation Vascular access - Venous cutdown",
                    Active = true,Category = "Circulation"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "C20",
                    ProcedureSkill = "Circulation Focused Sonographic Assessment of Circulatory Status (FAST, RUSH, EFAST)",
                    Active = true,Category = "Circulation"
                });
                // The Scope of Practice group holds 81 entries, from S1 to S81. Each code appears
                // once, but the list is not in code order. Procedures() returns items in the order
                // they are added here, so any caller that wants code order has to sort by IDCode
                // itself.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S1",
                    ProcedureSkill = "Scope of Practice Airway - Basic Life Support - Adult",
                    Active = true, Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S2",
                    ProcedureSkill = "Scope of Practice Airway - Basic Life Support - Child",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S3",
                    ProcedureSkill = "Scope of Practice Airway - Extubation",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S4",
                    ProcedureSkill = "Scope of Practice Airway - Securing and caring for ETT including during transport",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S5",
                    ProcedureSkill = "Scope of Practice Burns - Escharotomy",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S6",
                    ProcedureSkill = "Scope of Practice Dental - Enlocation avulsed / extruded / intruded / laterally injured tooth",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S7",
                    ProcedureSkill = "Scope of Practice ENT - Anterior nasal packing",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S8",
                    ProcedureSkill = "Scope of Practice ENT - Aural toilet",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S9",
                    ProcedureSkill = "Scope of Practice ENT - Aural wick insertion",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S10",
                    ProcedureSkill = "Scope of Practice ENT - Nasopharyngeal aspirate collection",
                    Active = true,Category = "Scope of Practice"
                });
                // List order departs from IDCode here: S13 and S14 are added before S11 and S12,
                // so the ENT entries come out as S10, S13, S14, S11, S12.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S13",
                    ProcedureSkill = "Scope of Practice ENT - Posterior nasal packing",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S14",
                    ProcedureSkill = "Scope of Practice ENT - Removal of aural foreign bodies",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S11",
                    ProcedureSkill = "Scope of Practice ENT - Removal of laryngeal foreign bodies",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S12",
                    ProcedureSkill = "Scope of Practice ENT - Removal of nasal foreign bodies",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S15",
                    ProcedureSkill = "Scope of Practice Environmental - Advanced cooling techniques",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S16",
                    ProcedureSkill = "Scope of Practice Environmental - Advanced warming techniques",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S17",
                    ProcedureSkill = "Scope of Practice Eyes - Direct ophthalmoscopy",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S18",
                    ProcedureSkill = "Scope of Practice Eyes - Lateral canthotomy",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S19",
                    ProcedureSkill = "Scope of Practice Eyes - Removal of corneal foreign bodies",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S20",
                    ProcedureSkill = "Scope of Practice Eyes - Tonometry",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S21",
                    ProcedureSkill = "Scope of Practice Fluids - Abdominal paracentesis / insertion of drain",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S22",
                    ProcedureSkill = "Scope of Practice Fluids - Emergency replacement of a dislodged gastrostomy tube",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S23",
                    ProcedureSkill = "Scope of Practice Fluids - Insertion of a nasogastric tube or orogastric tube",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S24",
                    ProcedureSkill = "Scope of Practice Fluids - Insertion of a suprapubic catheter",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S25",
                    ProcedureSkill = "Scope of Practice Fluids - Insertion of an adult urinary catheter (female and male)",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S26",
                    ProcedureSkill = "Scope of Practice Fluids - Insertion of an infant urinary catheter (female and male)",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S27",
                    ProcedureSkill = "Scope of Practice Fluids - Replacement of a suprapubic catheter",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S28",
                    ProcedureSkill = "Scope of Practice Fluids - Suprapubic aspiration",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S29",
                    ProcedureSkill = "Scope of Practice Microbiology - Lumbar Puncture",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S30",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Advanced suturing techniques",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S31",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Drainage of peritonsillar abscess",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S32",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Incision and drainage of abscesses",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S33",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Nail bed repair",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S34",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Removal of superficial & subcutaneous foreign bodies",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S35",
                    ProcedureSkill = "Scope of Practice Minor Surgical - Wound exploration, cleaning, irrigation, and debridement",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S36",
                    ProcedureSkill = "Scope of Practice O & G - Post Partum Haemorrage management",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S37",
                    ProcedureSkill = "Scope of Practice O & G - Procedure - other",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S38",
                    ProcedureSkill = "Scope of Practice O & G - Removal of products of conception from cervical os",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S39",
                    ProcedureSkill = "Scope of Practice O & G - Spontaneous vaginal delivery and delivery of placenta",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S40",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Application of a pelvic binding device",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S41",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Application of traction splinting devices",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S42",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Arthrocentesis (knee)",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S43",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Arthrocentesis (other joints)",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S44",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Emergent Fracture / Dislocation Reduction",
                    Active = true,Category = "Scope of Practice"
                });
                // S49 is added between S44 and S45. The Orthopaedics entries therefore run S44,
                // S49, S45, S46, S47, S48, S50 in list order.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S49",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Fracture / Joint immobilisation - Slab / Plaster application",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S45",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reducation - Wrist",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S46",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Ankle",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S47",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Lower limb other",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S48",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Upper limb other",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S50",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Insertion of a fascial intra-compartmental monitor",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S51",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Ankle",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S52",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Digits",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S53",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint Reduction - Hip",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S54",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Other",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S55",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Shoulder, elbow, patella",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S56",
                    ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Temporo-mandibular joint",
                    Active = true,Category = "Scope of Practice"
                });
                // S80 sits between S56 and S57, and S81 sits between S57 and S58. Both Regional
                // Anaesthesia codes above S79 appear in the middle of the list, not at its end.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S80",
                    ProcedureSkill = "Scope of Practice Regional Anaesthesia - Brachial Plexus block",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S57",
                    ProcedureSkill = "Scope of Practice Regional Anaesthesia - Femoral or Fascia iliaca block",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S81",
                    ProcedureSkill = "Scope of Practice Regional Anaesthesia - Intravenous regional anaesthesia",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S58",
                    ProcedureSkill = "Scope of Practice Regional Anaesthesia - Regional nerve blocks",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S59",
                    ProcedureSkill = "Scope of Practice Sedation delivery - Administration of IM or IV sedation for chemical restraint",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S60",
                    ProcedureSkill = "Scope of Practice Sedation delivery - Administration of inhaled procedural sedation",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S61",
                    ProcedureSkill = "Scope of Practice Sedation delivery - Administration of IV sedation for procedures",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S62",
                    ProcedureSkill = "Scope of Practice Toxicology - Gastric decontamination",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S63",
                    ProcedureSkill = "Scope of Practice Toxicology - Whole Bowel Irrigation",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S64",
                    ProcedureSkill = "Scope of Practice Ultrasound - 1st Trimester Pregnancy Ultrasound",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S65",
                    ProcedureSkill = "Scope of Practice Ultrasound - Application of haemodynamic assessment protocols",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S66",
                    ProcedureSkill = "Scope of Practice Ultrasound - Bedside echocardiography",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S67",
                    ProcedureSkill = "Scope of Practice Ultrasound - Detection & characterisation of an abdominal aortic aneurysm",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S68",
                    ProcedureSkill = "Scope of Practice Ultrasound - Detection of cardiac activity in cardiac arrest",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S69",
                    ProcedureSkill = "Scope of Practice Ultrasound - Guided Central Vascular Access",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S70",
                    ProcedureSkill = "Scope of Practice Ultrasound - Guided Peripheral Vascular Access",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S71",
                    ProcedureSkill = "Scope of Practice Ultrasound - Hepatobiliary Ultrasound",
                    Active = true,Category = "Scope of Practice"
                });

                // S78 and S79 come before S72 to S77, so the Ultrasound entries run S71, S78, S79,
                // S72 and onwards in list position.
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S78",
                    ProcedureSkill = "Scope of Practice Ultrasound - Pneumothorax / haemothorax detection",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S79",
                    ProcedureSkill = "Scope of Practice Ultrasound - Performance of Focused Abdominal Sonography in Trauma",
                    Active = true,
                    Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S72",
                    ProcedureSkill = "Scope of Practice Ultrasound - Renal tract ultrasound",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S73",
                    ProcedureSkill = "Scope of Practice Ultrasound - Soft Tissue Ultrasound",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S74",
                    ProcedureSkill = "Scope of Practice Ultrasound - Ultrasound examination - other",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S75",
                    ProcedureSkill = "Scope of Practice Ultrasound - Ultrasound guided nerve blocks",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S76",
                    ProcedureSkill = "Scope of Practice Urology - Procedural management of priapism",
                    Active = true,Category = "Scope of Practice"
                });
                procs.Add(new ProcedureViewModel
                {
                    Id = NewIdStartingWithAlpha(),
                    IDCode = "S77",
                    ProcedureSkill = "Scope of Practice Urology - Reduction of paraphimosis",
                    Active = true,Category = "Scope of Practice"
                });
            }

            // Built on every construction. It supplies the list of active trainees when the
            // logbook seed runs below.
            DataManager dataManager = new DataManager();

            // The logbook is seeded once for the life of the static field. A trainee who becomes
            // active later gets no seed entries, and entries removed by Delete do not come back
            // when a new instance is constructed.
            if (_procsTrainee == null) {
                _procsTrainee = new List<ProcedureTraineeViewModel>();
                // Only trainees active at the moment of seeding get entries. For example, three
                // active trainees give six entries, and no active trainees leave the logbook empty
                // but non-null, so it is not seeded again.
                foreach (var trainee in dataManager.AdminData.ActiveTrainees())
                {
                    // The two iterations use procs[0] and procs[1], the A1 and A2 entries seeded
                    // above. The catalogue always has more than two items by this point, so the
                    // indexes are in range.
                    for (int i = 0; i < 2; i++)
                    {
                        // Each seed entry gets its own new Id. Both the ids and the objects are
                        // set for the procedure and the trainee, and the Procedure object is the
                        // same instance held in the catalogue. No Assessor, AssessorID or hospital
                        // is set here.
                        _procsTrainee.Add(new ProcedureTraineeViewModel()
                        {
                            Id = NewIdStartingWithAlpha(),
                            ProcedureID = procs[i].Id,
                            Procedure = procs[i],
                            Trainee = trainee,
                            TraineeID = trainee.Id,
                        });
                    }
                }
            }
         
        }

        /// <summary>
        /// Appends new logbook entries after filling in missing Procedure, Trainee, Assessor and
        /// CompletedAtHospital objects from their ids. The caller's objects are changed in place
        /// and then stored by reference, so later edits by the caller also change the stored
        /// entries.
        /// </summary>
        public void Add(List<ProcedureTraineeViewModel> added)
        {
            // A new DataManager is built for each call, so the lookups below see the current
            // procedure catalogue and the current active trainees, assessors and hospitals.
            var dataManager = new DataManager();
            // Procedure lookups use whatever catalogue DataManager.ProcedureData returns, read
            // once for the whole batch.
            var procedures = dataManager.ProcedureData.Procedures();
            // Only active trainees can be found. A TraineeID that belongs to an inactive or
            // unknown trainee leaves Trainee null, and the entry is still stored.
            var trainees = dataManager.AdminData.ActiveTrainees();
            var assessors = dataManager.AdminData.ActiveAssessors();
            // Assessors and hospitals are also limited to active ones, and they are passed to
            // FillAssessorAndHospital so that one lookup list serves every entry in the batch.
            var hospitals = dataManager.AdminData.ActiveHospitals();

            // Every item is filled before any is stored. An empty list stores nothing. A null list
            // fails at this loop. A null element throws partway through: the items before it have
            // already been changed in place, but none of the batch is added, because AddRange runs
            // only after the loop.
            foreach (var procedureTraineeViewModel in added)
            {
                // A supplied Procedure object wins even when it disagrees with ProcedureID. For
                // example, an entry carrying the A1 object with A2's id is stored as given, and
                // nothing here checks that the two match.
                if (procedureTraineeViewModel.Procedure == null && procedureTraineeViewModel.ProcedureID != null)
                {
                    // FirstOrDefault gives null when no catalogue Id matches, and gives the first
                    // match if several do, so an unknown ProcedureID is stored with no Procedure
                    // object and no error.
                    procedureTraineeViewModel.Procedure =
                        procedures.FirstOrDefault(t => t.Id == procedureTraineeViewModel.ProcedureID);
                }
                // Trainee follows the same rule: the lookup runs only when the object is missing
                // and an id is present, and a miss leaves the object null.
                if (procedureTraineeViewModel.Trainee == null && procedureTraineeViewModel.TraineeID != null)
                {
                    procedureTraineeViewModel.Trainee =
                        trainees.FirstOrDefault(t => t.Id == procedureTraineeViewModel.TraineeID);
                }
                // The assessor and hospital objects are filled by the same helper that Update
                // uses, so both paths resolve them in exactly the same way.
                FillAssessorAndHospital(procedureTraineeViewModel, assessors, hospitals);
            }
            // Nothing here checks that an Id is unique or already stored, and AssessorApproved is
            // kept as supplied. If two stored entries share an Id, Update replaces only the first
            // and Delete removes both. An entry added already approved can no longer be changed or
            // removed through this class.
            _procsTrainee.AddRange(added);
        }

        /// <summary>
        /// Returns the shared catalogue itself. Adding to or removing from the returned IList
        /// changes what every instance and later caller sees, including Add and Update when they
        /// run through DataManager.ProcedureData.
        /// </summary>
        public IList<ProcedureViewModel> Procedures()
        {
            return procs;
        }

        /// <summary>
        /// Lists the entries whose AssessorID equals the given value.
        /// </summary>
        public IList<ProcedureTraineeViewModel> ProceduresByAssessor(object assessorId)
        {
            // object.Equals returns true when both values are the same reference or both are null;
            // otherwise it calls the stored value's Equals. Passing null therefore lists entries
            // whose AssessorID is null. If the ids are boxed numbers, the argument must also be of
            // the same type, since a boxed int 5 does not equal a boxed long 5.
            return _procsTrainee.Where(t => object.Equals(t.AssessorID, assessorId)).ToList();
        }

        /// <summary>
        /// Same matching rule as ProceduresByAssessor, applied to TraineeID.
        /// </summary>
        public IList<ProcedureTraineeViewModel> ProceduresByTrainee(object traineeId)
        {
            // ToList gives the caller a new list, so adding to or removing from it leaves the
            // logbook unchanged. The entry objects are shared, though, so editing one changes the
            // stored entry without going through Update.
            return _procsTrainee.Where(t => object.Equals(t.TraineeID, traineeId)).ToList();
        }

        /// <summary>
        /// The trainee's entries ordered by procedure category, for export.
        /// </summary>
        public IList<ProcedureTraineeViewModel> ProceduresByTraineeForExport(object traineeId)
        {
            // Filtering follows ProceduresByTrainee exactly. OrderBy is a stable sort, so entries
            // in the same category keep their logbook order. For example, stored entries in the
            // order Breathing, Airway-x, Airway-y come out as Airway-x, Airway-y, Breathing.
            return ProceduresByTrainee(traineeId).OrderBy(t => t.ProcedureCategory).ToList();
        }

        /// <summary>
        /// Returns every logbook entry for every trainee, with no filter.
        /// </summary>
        public IList<ProcedureTraineeViewModel> ProcedureTraineesAll()
        {
            // A snapshot copy: later calls to Add or Delete do not change the returned list, but
            // edits to its items reach the stored entries, because the objects are shared.
            return _procsTrainee.ToList();
        }

        /// <summary>
        /// Removes the entries with the given ids; approved entries are kept.
        /// </summary>
        public void Delete(List<ProcedureTraineeViewModel> deleted)
        {
            // Only the Id of each item in deleted is compared; its other fields are ignored, and
            // ids that match nothing are skipped without error. The approval test runs first, so
            // deleted is read only for unapproved entries. For example, with X approved and Y not,
            // deleting both removes only Y and gives no sign that X stayed.
            _procsTrainee.RemoveAll(t => !t.AssessorApproved && deleted.Any(d => d.Id == t.Id));
        }

        /// <summary>
        /// Replaces stored entries that have the same Id, after filling in missing Procedure,
        /// Trainee, Assessor and CompletedAtHospital objects. Entries whose Id is not found, or
        /// whose stored entry is approved, are skipped without error and are never added.
        /// </summary>
        public void Update(List<ProcedureTraineeViewModel> changed)
        {
            // A new DataManager is built per call, so the lookups see the current catalogue and
            // the current active trainees, assessors and hospitals.
            var dataManager = new DataManager();
            // These lookup lists are loaded even when no change in the batch matches a stored
            // entry.
            var procedures = dataManager.ProcedureData.Procedures();
            var trainees = dataManager.AdminData.ActiveTrainees();
            var assessors = dataManager.AdminData.ActiveAssessors();
            var hospitals = dataManager.AdminData.ActiveHospitals();

            // Each change is handled on its own, so within one call some can be applied and others
            // skipped. An empty list changes nothing, and a null list fails here.
            foreach (var change in changed)
            {
                // FindIndex gives the position of the first entry with this Id, or -1 when there
                // is none, which is why a change for an unknown Id is skipped and never added.
                var i = _procsTrainee.FindIndex(t => t.Id == change.Id);
                // The lock is checked on the stored entry, not on the change. A change that sets
                // AssessorApproved to true on an unapproved entry is therefore accepted, and from
                // then on Update and Delete both skip that entry.
                if (i > -1 && !_procsTrainee[i].AssessorApproved)
                {
                    // The lookups run only inside this branch. A skipped change is left untouched,
                    // unlike Add, which fills in every item it receives.
                    if (change.Procedure == null && change.ProcedureID != null)
                    {
                        change.Procedure = procedures.FirstOrDefault(t => t.Id == change.ProcedureID);
                    }
                    if (change.Trainee == null && change.TraineeID != null)
                    {
                        change.Trainee = trainees.FirstOrDefault(t => t.Id == change.TraineeID);
                    }
                    // Assessor and hospital are filled from the active lists loaded above, so an
                    // inactive assessor or hospital id leaves that object null.
                    FillAssessorAndHospital(change, assessors, hospitals);
                    // The caller's object takes the old entry's place in the list, so its position
                    // is kept and its order in the export stays the same. The previous object is
                    // dropped from the logbook, but any list already returned by a query still
                    // holds it.
                    _procsTrainee[i] = change;
                }
            }
        }

        /// <summary>
        /// Fills a missing Assessor from AssessorID and a missing CompletedAtHospital from
        /// CompletedAtHospitalID, by the same rule as Procedure and Trainee: a supplied object wins.
        /// </summary>
        private static void FillAssessorAndHospital(ProcedureTraineeViewModel entry, IList<UserViewModel> assessors, IList<HospitalViewModel> hospitals)
        {
            // Nothing changes when an Assessor is already set or AssessorID is null. An id not
            // found among the active assessors leaves Assessor null, without error.
            if (entry.Assessor == null && entry.AssessorID != null)
            {
                entry.Assessor = assessors.FirstOrDefault(t => t.Id == entry.AssessorID);
            }
            // The hospital follows the same rule, using CompletedAtHospitalID and the active
            // hospital list.
            if (entry.CompletedAtHospital == null && entry.CompletedAtHospitalID != null)
            {
                // When more than one hospital has the same Id, FirstOrDefault picks the first
                // match, in the order the hospital list returns them.
                entry.CompletedAtHospital = hospitals.FirstOrDefault(t => t.Id == entry.CompletedAtHospitalID);
            }
        }
    }
}
