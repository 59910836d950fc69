// Stand-in for DelsysPlot.AndroidPlot.Bodymap2 and .Muscles of the Delsys plotting library: body-map views and the forearm muscle table (drawing does nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;

namespace DelsysPlot.AndroidPlot.Bodymap2
{
    public enum SagittalPlane
    {
        Right,
        Left
    }

    public enum AnteroposteriorPlane
    {
        Anterior,
        Posterior
    }

    public enum BodyMapType
    {
        Muscles
    }

    // One side of the body map; keeps the colour given to each muscle and the hand it was given for.
    public class BodyMapContainerLayout : FrameLayout
    {
        readonly Dictionary<string, string> muscleColors = new Dictionary<string, string>();

        public BodyMapContainerLayout(Context context, BodyMapType mapType, AnteroposteriorPlane plane) : base(context)
        {
            MapType = mapType;
            Plane = plane;
        }

        public BodyMapType MapType { get; }
        public AnteroposteriorPlane Plane { get; }
        public SagittalPlane Side { get; private set; }

        public void UpdateBitmap(string muscle, SagittalPlane side, string colorName)
        {
            Side = side;
            muscleColors[muscle] = colorName;
        }

        // What the map shows: its plane, and the hand and colour of each painted muscle.
        public override string ToString()
        {
            return Plane + (muscleColors.Count == 0 ? "" : " " + Side + ": " + string.Join(", ", muscleColors.Select(m => m.Key + " " + m.Value)));
        }
    }
}

namespace DelsysPlot.AndroidPlot.Muscles
{
    // The forearm muscles by body plane, with full names and acronyms keyed by the plane enums.
    public class ForearmMuscles
    {
        public enum Anterior
        {
            FlexorCarpiRadialis,
            PalmarisLongus,
            FlexorCarpiUlnaris,
            FlexorDigitorumSuperficialis
        }

        public enum Posterior
        {
            ExtensorCarpiRadialisLongus,
            ExtensorDigitorum,
            ExtensorDigitiMinimi
        }

        public ForearmMuscles()
        {
            Add(Anterior.FlexorCarpiRadialis, "Flexor Carpi Radialis", "FCR");
            Add(Anterior.PalmarisLongus, "Palmaris Longus", "PL");
            Add(Anterior.FlexorCarpiUlnaris, "Flexor Carpi Ulnaris", "FCU");
            Add(Anterior.FlexorDigitorumSuperficialis, "Flexor Digitorum Superficialis", "FDS");
            Add(Posterior.ExtensorCarpiRadialisLongus, "Extensor Carpi Radialis Longus", "ECRL");
            Add(Posterior.ExtensorDigitorum, "Extensor Digitorum", "ED");
            Add(Posterior.ExtensorDigitiMinimi, "Extensor Digiti Minimi", "EDM");
        }

        public Dictionary<Enum, string> MusclesFullName { get; } = new Dictionary<Enum, string>();
        public Dictionary<Enum, string> MusclesAcronym { get; } = new Dictionary<Enum, string>();

        void Add(Enum muscle, string fullName, string acronym)
        {
            MusclesFullName[muscle] = fullName;
            MusclesAcronym[muscle] = acronym;
        }

        // "Anterior" or "Posterior" for a muscle given by enum name, full name or acronym; "" when unknown.
        public string GetBodyPlane(string muscle)
        {
            Enum key = MusclesFullName.Keys.FirstOrDefault(k => k.ToString() == muscle || MusclesFullName[k] == muscle
                || (MusclesAcronym.TryGetValue(k, out string a) && a == muscle));
            return key == null ? string.Empty : key.GetType().Name;
        }
    }
}
