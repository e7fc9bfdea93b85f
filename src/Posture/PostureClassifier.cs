using CYTATOR.Syverio.Ergo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CYTATOR.Syverio.Posture
{
    /// <summary>
    /// Nearest-prototype classifier of the <see cref="BasicPosture"/> of a body, with a rejection
    /// radius per prototype.
    /// </summary>
    /// <remarks>
    /// <para>The configuration is a plain text file. Blank lines are skipped and '#' starts a
    /// comment that runs to the end of the line. Every other line is one prototype:</para>
    /// <code>&lt;label&gt; &lt;feature 1&gt; ... &lt;feature N&gt; &lt;radius&gt;</code>
    /// <para>with the values separated by spaces or tabs. The label is a <see cref="BasicPosture"/>
    /// given by its integer index or by its name (case ignored). The N features are written with
    /// '.' as decimal separator, N being the feature count given to the constructor and in the
    /// order the caller builds them. The radius (0 or more) is the largest Euclidean distance, in
    /// feature units, at which the prototype still matches. Several prototypes may share one
    /// label, so a class can cover several distinct shapes.</para>
    /// <para>A prediction returns the label of the nearest prototype whose radius contains the
    /// features (the first listed wins a tie), or -1 when no prototype contains them.</para>
    /// </remarks>
    public class PostureClassifier : IDisposable
    {
        /// <summary>
        /// One line of the configuration: a class label, its centre and its rejection radius.
        /// </summary>
        private sealed class Prototype
        {
            public int Label;
            public double[] Centre;
            public double Radius;
        }

        private readonly int m_FeatureCount;
        private readonly List<Prototype> m_Prototypes = new List<Prototype>();
        private bool m_Disposed;

        /// <summary>
        /// Creates an empty classifier (every prediction gives -1 until a configuration is loaded).
        /// </summary>
        /// <param name="featureCount">Number of features of every prediction, 1 or more.</param>
        public PostureClassifier(int featureCount)
        {
            if (featureCount < 1)
                throw new ArgumentOutOfRangeException(nameof(featureCount), featureCount, "At least one feature is needed.");
            m_FeatureCount = featureCount;
        }

        /// <summary>
        /// Replaces the prototypes with those of a configuration file (format in the class remarks).
        /// </summary>
        /// <param name="path">Path of the configuration file.</param>
        /// <exception cref="FileNotFoundException">The file does not exist.</exception>
        /// <exception cref="FormatException">A line does not follow the format.</exception>
        public void LoadClassifierConfiguration(string path)
        {
            ThrowIfDisposed();
            string[] lines = File.ReadAllLines(path);
            var prototypes = new List<Prototype>();

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                int comment = line.IndexOf('#');
                if (comment >= 0)
                    line = line.Substring(0, comment);

                string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0)
                    continue;

                // Label, then the features, then the radius.
                if (tokens.Length != m_FeatureCount + 2)
                    throw new FormatException($"{path}({i + 1}): expected a label, {m_FeatureCount} features and a radius, found {tokens.Length} values.");

                var prototype = new Prototype
                {
                    Label = ParseLabel(tokens[0], path, i + 1),
                    Centre = new double[m_FeatureCount],
                    Radius = ParseNumber(tokens[m_FeatureCount + 1], path, i + 1)
                };
                for (int f = 0; f < m_FeatureCount; f++)
                {
                    prototype.Centre[f] = ParseNumber(tokens[f + 1], path, i + 1);
                }
                if (prototype.Radius < 0)
                    throw new FormatException($"{path}({i + 1}): the radius must not be negative.");

                prototypes.Add(prototype);
            }

            m_Prototypes.Clear();
            m_Prototypes.AddRange(prototypes);
        }

        /// <summary>
        /// Classifies one set of features.
        /// </summary>
        /// <param name="features">The features, as many as given to the constructor.</param>
        /// <returns>The <see cref="BasicPosture"/> index of the nearest matching prototype, or -1
        /// when none matches (features containing NaN never match).</returns>
        public int PredictClassLabel(double[] features)
        {
            ThrowIfDisposed();
            if (features == null)
                throw new ArgumentNullException(nameof(features));
            if (features.Length != m_FeatureCount)
                throw new ArgumentException($"Expected {m_FeatureCount} features, got {features.Length}.", nameof(features));

            int label = -1;
            double best = double.PositiveInfinity;
            foreach (Prototype prototype in m_Prototypes)
            {
                double sum = 0;
                for (int f = 0; f < m_FeatureCount; f++)
                {
                    double delta = features[f] - prototype.Centre[f];
                    sum += delta * delta;
                }
                double distance = Math.Sqrt(sum);

                // Strict comparison keeps the first listed prototype on a tie; NaN fails both tests.
                if (distance <= prototype.Radius && distance < best)
                {
                    best = distance;
                    label = prototype.Label;
                }
            }
            return label;
        }

        /// <summary>
        /// Releases the prototypes; the classifier can no longer be used afterwards.
        /// </summary>
        public void Dispose()
        {
            m_Prototypes.Clear();
            m_Disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (m_Disposed)
                throw new ObjectDisposedException(nameof(PostureClassifier));
        }

        private static int ParseLabel(string token, string path, int lineNumber)
        {
            BasicPosture posture;
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
                posture = (BasicPosture)index;
            else if (!Enum.TryParse(token, true, out posture))
                posture = (BasicPosture)(-1);

            if (!Enum.IsDefined(typeof(BasicPosture), posture))
                throw new FormatException($"{path}({lineNumber}): '{token}' is not a {nameof(BasicPosture)}.");
            return (int)posture;
        }

        private static double ParseNumber(string token, string path, int lineNumber)
        {
            if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) || double.IsNaN(value))
                throw new FormatException($"{path}({lineNumber}): '{token}' is not a number.");
            return value;
        }
    }
}
