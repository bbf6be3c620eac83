/*
 * Fills the ProjectXEDContext database with reference data and starter accounts after Entity
 * Framework migrations run. Procedures are matched on IDCode and assessment types on TypeName.
 * Before each catalogue is upserted, the CreatedAt of the matching stored row is read back onto
 * the new object, so a rerun keeps the original timestamps. Everything after the catalogues
 * depends on the super-admin's email being absent, and it is written in three SaveChanges calls:
 * first the super-admin with the organisation, then the hospitals, then the demo accounts. Every
 * seeded password is read from app settings and passed through DefaultEncryption before it is
 * assigned.
 */
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.Utility.Encryption;
using ProjectXEDWeb.ViewModels;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;

namespace ProjectXEDWeb.Migrations
{
    /// <summary>
    /// Ties the migration pipeline to ProjectXEDContext, so update-database applies this class's
    /// migrations and then calls Seed against that context.
    /// </summary>
    internal sealed class Configuration : DbMigrationsConfiguration<ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext>
    {
        /// <summary>
        /// Runs whenever the migrations tooling or a migrations initializer builds this
        /// configuration, before any migration or Seed call.
        /// </summary>
        public Configuration()
        {
            // With automatic migrations off, schema changes reach the database only through
            // explicit migration classes, and update-database will not build a change from a model
            // difference on its own.
            AutomaticMigrationsEnabled = false;
        }

        /// <summary>
        /// Entity Framework runs Seed after migrations are applied, including on every
        /// update-database call, so every step here may run against a database that already holds
        /// data. The two catalogues use AddOrUpdate with a natural key and can be repeated. The
        /// organisation, hospitals and accounts use Add, and are added only while the database
        /// holds no account with the first super-admin's email.
        /// </summary>
        protected override void Seed(ProjectXEDWeb.Models.Sql.Data.ProjectXEDContext context)
        {
            // One timestamp is taken for the whole run, so every row first created in this call
            // gets the same CreatedAt. UtcNow carries a zero offset, so the stored value does not
            // depend on the server's time zone.
            var now = DateTimeOffset.UtcNow;

            // Procedure seeding
            var procedures = new List<Procedure> {
                new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A1", ProcedureSkill = "Airway Direct Laryngoscopy", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A2", ProcedureSkill = "Airway Emergency replacement of blocked or dislodged tracheostomy tube", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A3", ProcedureSkill = "Airway Flexible - Fibreoptic", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A4", ProcedureSkill = "Airway Insertion - Cricothyroid needle", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A5", ProcedureSkill = "Airway Insertion - Laryngeal mask airway", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A6", ProcedureSkill = "Airway Insertion - Seldinger / needle or surgical cricothyroidotomy", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A7", ProcedureSkill = "Airway Intubation", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A8", ProcedureSkill = "Airway Orthopaedics - Maintain In Line Stabiisation during airway intervention", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A9", ProcedureSkill = "Airway Percutaneous Tracheostomy", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A10", ProcedureSkill = "Airway Use of an additional difficult airway device", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "A11", ProcedureSkill = "Airway Video laryngoscopy and associated devices e.g. optical stylet", Active = true, Category = "Airway" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B1", ProcedureSkill = "Breathing Drainage of pleural effusion", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B2", ProcedureSkill = "Breathing Jet insufflation", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B3", ProcedureSkill = "Breathing Microcatheter insertion", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B4", ProcedureSkill = "Breathing Needle decompression of pneumothorax", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B5", ProcedureSkill = "Breathing Needle thoroacentisis", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B6", ProcedureSkill = "Breathing Thoracostomy - Tube", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B7", ProcedureSkill = "Breathing Thoroacostomy - Decompressive", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B8", ProcedureSkill = "Breathing Use of non-invasive ventilation device - Adult", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B9", ProcedureSkill = "Breathing Use of non-invasive ventilation device - Child", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B10", ProcedureSkill = "Breathing Use of non self-inflating bag for ventilation / Bag valve mask ventilation", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B11", ProcedureSkill = "Breathing Use of non self inflating bag", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "B12", ProcedureSkill = "Breathing Use of self-inflating bag for ventilation", Active = true, Category = "Breathing" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C1", ProcedureSkill = "Circulation Cardiac procedures - External cardiac pacing", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C2", ProcedureSkill = "Circulation Cardiac procedures - Pericardiocentesis", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C3", ProcedureSkill = "Circulation Central vascular access - Ultrasound guided", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C4", ProcedureSkill = "Circulation DC Cardioversion", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C5", ProcedureSkill = "Circulation Defibrillation / cardioversion", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C6", ProcedureSkill = "Circulation External Chest Compressions - Adult, child or Infant", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C7", ProcedureSkill = "Circulation Insertion of temporary pacing wire", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C8", ProcedureSkill = "Circulation Newly born resuscitation", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C9", ProcedureSkill = "Circulation Paediatric peripheral intravenous access", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C10", ProcedureSkill = "Circulation Peripheral vascular access - Ultrasound guided", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C11", ProcedureSkill = "Circulation Resuscitative thoracotomy", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C12", ProcedureSkill = "Circulation Vascular access - Arterial access", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C13", ProcedureSkill = "Circulation Vascular access - Central venous", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C14", ProcedureSkill = "Circulation Vascular access - Intraosseous", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C15", ProcedureSkill = "Circulation Vascular access - Large bore intravenous : > 14G / Insertion of a rapid infusion catheter", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C16", ProcedureSkill = "Circulation Vascular access - Paediatric venous access : age < 2 yo", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C17", ProcedureSkill = "Circulation Vascular access - Picc", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C18", ProcedureSkill = "Circulation Vascular access - Umbilical vein", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C19", ProcedureSkill = "Circulation Vascular access - Venous cutdown", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "C20", ProcedureSkill = "Circulation Focused Sonographic Assessment of Circulatory Status (FAST, RUSH, EFAST)", Active = true, Category = "Circulation" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S1", ProcedureSkill = "Scope of Practice Airway - Basic Life Support - Adult", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S2", ProcedureSkill = "Scope of Practice Airway - Basic Life Support - Child", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S3", ProcedureSkill = "Scope of Practice Airway - Extubation", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S4", ProcedureSkill = "Scope of Practice Airway - Securing and caring for ETT including during transport", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S5", ProcedureSkill = "Scope of Practice Burns - Escharotomy", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S6", ProcedureSkill = "Scope of Practice Dental - Enlocation avulsed / extruded / intruded / laterally injured tooth", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S7", ProcedureSkill = "Scope of Practice ENT - Anterior nasal packing", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S8", ProcedureSkill = "Scope of Practice ENT - Aural toilet", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S9", ProcedureSkill = "Scope of Practice ENT - Aural wick insertion", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S10", ProcedureSkill = "Scope of Practice ENT - Nasopharyngeal aspirate collection", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S13", ProcedureSkill = "Scope of Practice ENT - Posterior nasal packing", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S14", ProcedureSkill = "Scope of Practice ENT - Removal of aural foreign bodies", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S11", ProcedureSkill = "Scope of Practice ENT - Removal of laryngeal foreign bodies", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S12", ProcedureSkill = "Scope of Practice ENT - Removal of nasal foreign bodies", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S15", ProcedureSkill = "Scope of Practice Environmental - Advanced cooling techniques", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S16", ProcedureSkill = "Scope of Practice Environmental - Advanced warming techniques", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S17", ProcedureSkill = "Scope of Practice Eyes - Direct ophthalmoscopy", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S18", ProcedureSkill = "Scope of Practice Eyes - Lateral canthotomy", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S19", ProcedureSkill = "Scope of Practice Eyes - Removal of corneal foreign bodies", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S20", ProcedureSkill = "Scope of Practice Eyes - Tonometry", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S21", ProcedureSkill = "Scope of Practice Fluids - Abdominal paracentesis / insertion of drain", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S22", ProcedureSkill = "Scope of Practice Fluids - Emergency replacement of a dislodged gastrostomy tube", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S23", ProcedureSkill = "Scope of Practice Fluids - Insertion of a nasogastric tube or orogastric tube", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S24", ProcedureSkill = "Scope of Practice Fluids - Insertion of a suprapubic catheter", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S25", ProcedureSkill = "Scope of Practice Fluids - Insertion of an adult urinary catheter (female and male)", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S26", ProcedureSkill = "Scope of Practice Fluids - Insertion of an infant urinary catheter (female and male)", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S27", ProcedureSkill = "Scope of Practice Fluids - Replacement of a suprapubic catheter", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S28", ProcedureSkill = "Scope of Practice Fluids - Suprapubic aspiration", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S29", ProcedureSkill = "Scope of Practice Microbiology - Lumbar Puncture", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S30", ProcedureSkill = "Scope of Practice Minor Surgical - Advanced suturing techniques", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S31", ProcedureSkill = "Scope of Practice Minor Surgical - Drainage of peritonsillar abscess", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S32", ProcedureSkill = "Scope of Practice Minor Surgical - Incision and drainage of abscesses", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S33", ProcedureSkill = "Scope of Practice Minor Surgical - Nail bed repair", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S34", ProcedureSkill = "Scope of Practice Minor Surgical - Removal of superficial & subcutaneous foreign bodies", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S35", ProcedureSkill = "Scope of Practice Minor Surgical - Wound exploration, cleaning, irrigation, and debridement", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S36", ProcedureSkill = "Scope of Practice O & G - Post Partum Haemorrage management", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S37", ProcedureSkill = "Scope of Practice O & G - Procedure - other", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S38", ProcedureSkill = "Scope of Practice O & G - Removal of products of conception from cervical os", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S39", ProcedureSkill = "Scope of Practice O & G - Spontaneous vaginal delivery and delivery of placenta", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S40", ProcedureSkill = "Scope of Practice Orthopaedics - Application of a pelvic binding device", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S41", ProcedureSkill = "Scope of Practice Orthopaedics - Application of traction splinting devices", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S42", ProcedureSkill = "Scope of Practice Orthopaedics - Arthrocentesis (knee)", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S43", ProcedureSkill = "Scope of Practice Orthopaedics - Arthrocentesis (other joints)", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S44", ProcedureSkill = "Scope of Practice Orthopaedics - Emergent Fracture / Dislocation Reduction", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S49", ProcedureSkill = "Scope of Practice Orthopaedics - Fracture / Joint immobilisation - Slab / Plaster application", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S45", ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reducation - Wrist", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S46", ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Ankle", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S47", ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Lower limb other", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S48", ProcedureSkill = "Scope of Practice Orthopaedics - Fracture reduction - Upper limb other", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S50", ProcedureSkill = "Scope of Practice Orthopaedics - Insertion of a fascial intra-compartmental monitor", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S51", ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Ankle", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S52", ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Digits", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S53", ProcedureSkill = "Scope of Practice Orthopaedics - Joint Reduction - Hip", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S54", ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Other", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S55", ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Shoulder, elbow, patella", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S56", ProcedureSkill = "Scope of Practice Orthopaedics - Joint reduction - Temporo-mandibular joint", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S80", ProcedureSkill = "Scope of Practice Regional Anaesthesia - Brachial Plexus block", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S57", ProcedureSkill = "Scope of Practice Regional Anaesthesia - Femoral or Fascia iliaca block", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S81", ProcedureSkill = "Scope of Practice Regional Anaesthesia - Intravenous regional anaesthesia", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S58", ProcedureSkill = "Scope of Practice Regional Anaesthesia - Regional nerve blocks", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S59", ProcedureSkill = "Scope of Practice Sedation delivery - Administration of IM or IV sedation for chemical restraint", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S60", ProcedureSkill = "Scope of Practice Sedation delivery - Administration of inhaled procedural sedation", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S61", ProcedureSkill = "Scope of Practice Sedation delivery - Administration of IV sedation for procedures", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S62", ProcedureSkill = "Scope of Practice Toxicology - Gastric decontamination", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S63", ProcedureSkill = "Scope of Practice Toxicology - Whole Bowel Irrigation", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S64", ProcedureSkill = "Scope of Practice Ultrasound - 1st Trimester Pregnancy Ultrasound", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S65", ProcedureSkill = "Scope of Practice Ultrasound - Application of haemodynamic assessment protocols", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S66", ProcedureSkill = "Scope of Practice Ultrasound - Bedside echocardiography", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S67", ProcedureSkill = "Scope of Practice Ultrasound - Detection & characterisation of an abdominal aortic aneurysm", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S68", ProcedureSkill = "Scope of Practice Ultrasound - Detection of cardiac activity in cardiac arrest", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S69", ProcedureSkill = "Scope of Practice Ultrasound - Guided Central Vascular Access", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S70", ProcedureSkill = "Scope of Practice Ultrasound - Guided Peripheral Vascular Access", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S71", ProcedureSkill = "Scope of Practice Ultrasound - Hepatobiliary Ultrasound", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S78", ProcedureSkill = "Scope of Practice Ultrasound - Pneumothorax / haemothorax detection", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S79", ProcedureSkill = "Scope of Practice Ultrasound - Performance of Focused Abdominal Sonography in Trauma", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S72", ProcedureSkill = "Scope of Practice Ultrasound - Renal tract ultrasound", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S73", ProcedureSkill = "Scope of Practice Ultrasound - Soft Tissue Ultrasound", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S74", ProcedureSkill = "Scope of Practice Ultrasound - Ultrasound examination - other", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S75", ProcedureSkill = "Scope of Practice Ultrasound - Ultrasound guided nerve blocks", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S76", ProcedureSkill = "Scope of Practice Urology - Procedural management of priapism", Active = true, Category = "Scope of Practice" },
new Procedure { Id = BaseViewModel.NewIdStartingWithAlpha(), IDCode = "S77", ProcedureSkill = "Scope of Practice Urology - Reduction of paraphimosis", Active = true, Category = "Scope of Practice" }
            };
            // CreatedAt is set in a loop instead of in each initialiser, which keeps the long list
            // short. On an update match, AddOrUpdate copies this value onto the existing row as
            // well, so a stored row keeps its own CreatedAt.
            foreach (var p in procedures)
            {
                // Runs one database query per procedure. For example, if a stored row with IDCode
                // "A1" has a CreatedAt value, that value is copied onto the new "A1" object. If no
                // row matches, or the stored CreatedAt is null, FirstOrDefault yields null and the
                // ?? falls back to the run's shared timestamp.
                p.CreatedAt = context.Procedures.Where(x => x.IDCode == p.IDCode).Select(x => x.CreatedAt).FirstOrDefault() ?? now;
            }
            // Each listed item is matched to a stored row by IDCode. A match has its fields
            // overwritten with the list's values, and an item without a match is inserted. Stored
            // rows whose IDCode is not in the list are left as they are, so this never deletes.
            // Editing a ProcedureSkill text updates the row in place, but changing an IDCode
            // inserts a new row and leaves the old one. List order plays no part in matching, so
            // codes listed out of sequence do not matter.
            context.Procedures.AddOrUpdate(p => p.IDCode, procedures.ToArray());
            // End Procedure seeding

            // Assessment type seeding
            var wbaAssesmentTypes = new List<WBAAssesmentType> {
                new WBAAssesmentType { Id = BaseViewModel.NewId(), TypeName = "DOPs" },
new WBAAssesmentType { Id = BaseViewModel.NewId(), TypeName = "Mini_CEX" },
new WBAAssesmentType { Id = BaseViewModel.NewId(), TypeName = "CbD" },
new WBAAssesmentType { Id = BaseViewModel.NewId(), TypeName = "Shift Report" }
            };
            // Same pattern as the procedure loop, keyed on TypeName. These items take their Id
            // from BaseViewModel.NewId, while procedures use NewIdStartingWithAlpha.
            foreach (var assesmentType in wbaAssesmentTypes)
            {
                // The TypeName comparison is translated into a database query, so it follows the
                // database's string comparison rules rather than C# string equality. A type that
                // is not found, or has a null CreatedAt, gets the run's shared timestamp.
                assesmentType.CreatedAt = context.WBAAssessmentTypes.Where(x => x.TypeName == assesmentType.TypeName).Select(x => x.CreatedAt).FirstOrDefault() ?? now;
            }
            // Upserts by TypeName. Renaming a type in this list therefore inserts a new row rather
            // than renaming the stored one. Like the procedure upsert, this only queues changes on
            // the context, and nothing reaches the database until a later SaveChanges call.
            context.WBAAssessmentTypes.AddOrUpdate(p => p.TypeName, wbaAssesmentTypes.ToArray());
            // This is the first super-admin account. The password goes through DefaultEncryption
            // before it is stored, so the Password column never holds the plain text of the
            // SeedAdminPassword setting. Any login check has to use the same encryption to compare
            // values. The demo accounts below take the SeedUserPassword setting.
            var seedUserPassword = ConfigurationManager.AppSettings["SeedUserPassword"];
            // The whole object is built, including the encryption call, before the existence
            // check. On a rerun only its Email is used, for the check just below, and the object
            // is then discarded.
            var defaultSuperAdmin = new UserAccount
            {
                CreatedAt = now,
                Accessor = true,
                ACEMID = "XXXXXXX",
                Active = true,
                Email = "admin@mail.example",
                FirstName = "Admin",
                Id = BaseViewModel.NewId(),
                Password = DefaultEncryption.EncryptUserPassword(ConfigurationManager.AppSettings["SeedAdminPassword"]),
                SuperAdmin = true,
                LastName = "ED"
            };
            // Add, not AddOrUpdate, is used here, so a stored account keeps its password. A
            // repeated run finds this email and stops here, once the catalogues are saved.
            if (context.UserAccounts.Any(u => u.Email == defaultSuperAdmin.Email))
            {
                // Without this call the early return would drop the pending procedure and
                // assessment-type changes, because AddOrUpdate only tracks them on the context.
                context.SaveChanges();
                // Returning here skips the organisation, hospitals and demo accounts on every run
                // after the first. If any of those rows were later removed, they are not recreated
                // while the super-admin's email is still stored.
                return;
            }
            // Add only marks the account for insertion. It is written to the database by the
            // SaveChanges call below, together with the organisation.
            context.UserAccounts.Add(defaultSuperAdmin);
            // The Id is generated on the client, so the hospitals below can take it as their
            // foreign key value before or after this row is saved.
            var healthOrganisation = new HealthOrganisation
            {
                Address = "1 Example St, Sampletown 0000",
                CreatedAt = now,
                Id = BaseViewModel.NewId(),
                OrganisationName = "Example Health",
                PhoneNumber = "(00) 0000 2000"
            };
            // Queued in the same unit of work as the super-admin and the catalogue changes.
            context.HealthOrganisations.Add(healthOrganisation);
            // First of three saves in the one-time block. It writes the super-admin, the
            // organisation and, on a first run, the catalogues. Entity Framework runs a single
            // SaveChanges inside one transaction, so these rows are stored together or not at all.
            // Once this call succeeds, the email check above will end any later run early.
            context.SaveChanges();
            // Both hospitals point to the organisation through HealthOrganisationId, which is
            // copied from the Id assigned above. Nothing links them through a navigation property.
            var hospital = new Hospital
            {
                HealthOrganisationId = healthOrganisation.Id,
                CreatedAt = now,
                HospitalName = "Example Hospital",
                Address = "1 Example St, Sampletown 0000",
                PhoneNumber = "(00) 0000 2000",
                Id = BaseViewModel.NewId()
            };
            // Only queued. It is written by the next SaveChanges together with the second
            // hospital.
            context.Hospitals.Add(hospital);
            // Built inline because no later step needs a reference to it. It shares the
            // organisation Id with the first hospital.
            context.Hospitals.Add(new Hospital
            {
                HealthOrganisationId = healthOrganisation.Id,
                CreatedAt = now,
                HospitalName = "Bayside Sample Hospital",
                Address = "2 Sample Rd, Otherville 0001",
                PhoneNumber = "(00) 0000 1000",
                Id = BaseViewModel.NewId()
            });
            // Second save, which writes both hospitals. If it throws, the super-admin and
            // organisation are already stored, so a rerun returns early at the email check and
            // never retries the hospitals.
            context.SaveChanges();
            // Trainee demo account: Trainee is true and both Accessor and SuperAdmin are false.
            // Its password comes from the SeedUserPassword setting read earlier, not from the
            // admin setting.
            var normalUser = new UserAccount
            {
                Accessor = false,
                ACEMID = "123432",
                Active = true,
                CreatedAt = now,
                Email = "trainee@mail.example",
                FirstName = "Sam",
                Id = BaseViewModel.NewId(),
                LastName = "Taylor",
                Password = DefaultEncryption.EncryptUserPassword(seedUserPassword),
                PhoneNumber = "0400000000",
                SuperAdmin = false,
                Trainee = true,
            };
            // Queued only. All three demo accounts are written by the final SaveChanges.
            context.UserAccounts.Add(normalUser);
            // Demo account with both SuperAdmin and Accessor set. Although it has super-admin
            // rights, it uses the SeedUserPassword setting like the other demo accounts. It is a
            // separate row from the first super-admin and has a different email, so the rerun
            // check does not look at it.
            var adminUser = new UserAccount
            {
                Accessor = true,
                ACEMID = "AB22323s",
                Active = true,
                CreatedAt = now,
                Email = "superadmin@mail.example",
                FirstName = "Jordan",
                Id = BaseViewModel.NewId(),
                LastName = "Lee",
                Password = DefaultEncryption.EncryptUserPassword(seedUserPassword),
                PhoneNumber = "0400000000",
                SuperAdmin = true,
                Trainee = false
            };
            // Queued until the final save. Nothing in this method reads it back.
            context.UserAccounts.Add(adminUser);
            // Another demo account with SuperAdmin and Accessor set and the SeedUserPassword
            // setting. Its ACEMID and LastName are the same values as the previous account's, and
            // only Email, FirstName and Id differ. Nothing in this method checks those fields for
            // uniqueness, so whether the insert succeeds depends on the model's own constraints.
            var adminUser2 = new UserAccount
            {
                Accessor = true,
                ACEMID = "AB22323s",
                Active = true,
                CreatedAt = now,
                Email = "assessor@mail.example",
                FirstName = "Asessor",
                Id = BaseViewModel.NewId(),
                LastName = "Lee",
                Password = DefaultEncryption.EncryptUserPassword(seedUserPassword),
                PhoneNumber = "0400000000",
                SuperAdmin = true,
                Trainee = false
            };
            // Queued only, and written by the final SaveChanges together with the other two demo
            // accounts.
            context.UserAccounts.Add(adminUser2);
            // Last save, which writes the three demo accounts in one transaction. If it throws,
            // the super-admin, organisation and hospitals are already stored. The next run then
            // returns early at the email check, and these accounts are not retried unless the
            // super-admin row is removed.
            context.SaveChanges();
        }

    }
}
