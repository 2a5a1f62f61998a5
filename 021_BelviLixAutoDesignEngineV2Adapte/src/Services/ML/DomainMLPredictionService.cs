/*
 * Runs a chain of three ONNX models for one design domain to turn a feature vector into a
 * prediction vector. LoadModel opens the models from the domain's resource folder, and it must
 * succeed before GetPrediction returns anything. GetPrediction gates on a "seen" classifier, then
 * classifies the environment, then feeds the environment class together with the features into a
 * pipeline model. For the first outputs it keeps a class index, and for the rest a cost value. Any
 * gate that fails, or any exception, yields null.
 */
using BelviLix.AutoDesign.Common.Utils;
using BelviLix.AutoDesign.ML.Core.Services;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Adapter.Services.ML;

public class DomainMLPredictionService(DesignDomain activeDomain)
    : IMPCPredictionService
{
    /// <summary>
    /// Taken from the primary constructor and used only to name the resource folder.
    /// </summary>
    private DesignDomain CurrentDomain { get; set; } = activeDomain;
    private InferenceSession predictionModelPipeline;
    // Environment classifier
    private InferenceSession mlClassifierSession;
    
    // Level 1 "Seen" classifier
    private InferenceSession mlSeenClassifierSession;
    
    // Default confidence threshold for the classifications
    private static readonly float targetConfidenceThreshold = 0.85f;
    
    // Hyperparameters
    private static int numberClassificationOutputs = 10;
    
    public bool LoadModel()
    {
        // The folder is Resources/<domain enum name>.V2 beside the executing assembly, and all
        // three models are read from there.
        var resourcesPath = System.IO.Path.Join(AssemblyUtils.GetAssemblyDirectory(), "Resources", $"{CurrentDomain:G}.V2");
        // Each model loads in its own try block, so a missing or broken file leaves only that
        // session null. Load errors are written to the console.
        try
        {
            var pipelineName = "domain_pp_model_gen2.onnx";
            var mlInputTensorPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, pipelineName));
            if (System.IO.File.Exists(mlInputTensorPath))
            {
                predictionModelPipeline = new InferenceSession(mlInputTensorPath);
            }
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

        try
        {
            var envModelName = "domain_env_class_model.onnx";
            var envModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, envModelName));
            if (System.IO.File.Exists(envModelPath))
            {
                mlClassifierSession = new InferenceSession(envModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        
        try
        {
            var seenModelName = "domain_seen_class_model.onnx";
            var seenModelPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(resourcesPath, seenModelName));
            if (System.IO.File.Exists(seenModelPath))
            {
                mlSeenClassifierSession = new InferenceSession(seenModelPath);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

        // The result checks only the pipeline and environment sessions, while GetPrediction also
        // requires the seen session and returns null without it.
        return predictionModelPipeline != null && mlClassifierSession != null;
    }
    
    public float[] GetPrediction(float[] features)
    {
        if (mlSeenClassifierSession == null || mlClassifierSession == null || predictionModelPipeline == null)
        {
            return null;
        }

        try
        {
            // Shapes the features as a single batch row [1, n]; the same tensor is the input to
            // both classifiers.
            Tensor<float> envClassification1DIntInput = new DenseTensor<float>(features, [1, features.Length]);
            // Detect whether the first level domain led to a suitable classification 
            var prunedSeenClassifierInputs = mlSeenClassifierSession.InputMetadata.Keys.ToArray();
            var prunedSeenClassifierWithClassification1D = new List<NamedOnnxValue>
            {
                NamedOnnxValue.CreateFromTensor(prunedSeenClassifierInputs[0], envClassification1DIntInput)
            };
            using var prunedSeenClassifierResults = mlSeenClassifierSession.Run(prunedSeenClassifierWithClassification1D);
            // Uses the session's last output as the class probability vector.
            var seenClassification = prunedSeenClassifierResults.Last();
            float[] seenClassification1D = [.. seenClassification.AsEnumerable<float>()];
            // Check if we achieved a high enough confidence in the seen classification
            var seenArgMax = DistributionService.GetArgMaxOf(seenClassification1D.Select(v => (double)v).ToArray());
            // Class 0 is treated as a rejection. For example, seen output [0.1, 0.9] has argmax 1
            // and 0.9 ≥ 0.85, so the method goes on. Output [0.9, 0.1] has argmax 0 and returns
            // null, and so does [0.2, 0.8], because 0.8 < 0.85.
            if (seenArgMax == 0 || seenClassification1D[seenArgMax] < targetConfidenceThreshold)
            {
                return null;
            }
            
            // D1 Classification
            var prunedEnvClassifierInputs = mlClassifierSession.InputMetadata.Keys.ToArray();
            var prunedEnvClassifierWithClassification1D = new List<NamedOnnxValue>
            {
                NamedOnnxValue.CreateFromTensor(prunedEnvClassifierInputs[0], envClassification1DIntInput)
            };
            using var prunedEnvClassifierResults = mlClassifierSession.Run(prunedEnvClassifierWithClassification1D);
            var results1D = prunedEnvClassifierResults.Last();
            var floatResults = results1D.AsEnumerable<float>().ToArray();

            var argMax = DistributionService.GetArgMaxOf(floatResults.Select(v => (double)v).ToArray());
            var envClassificationValue = -1;
            
            // Only a confident class is kept. For example, [0.05, 0.9, 0.05] gives class 1, and
            // [0.4, 0.6] leaves -1, so the method returns null.
            if (floatResults[argMax] >= targetConfidenceThreshold)
            {
                envClassificationValue = argMax;
            }

            if (envClassificationValue == -1)
            {
                return null;
            }
            // append envClassificationValue to env features 
            var mlFeaturesList = features.ToList();
            // The environment class index is prepended as the first feature.
            mlFeaturesList.Insert(0, envClassificationValue);
            // pipeline input needs padding
            var pipelineInputTensorData = predictionModelPipeline.InputMetadata.Values.ToList()[0].Dimensions[1];
            // Fits the row to that width. For example, with class 1 and features [a, b], the row
            // is [1, a, b]; an expected width of 4 gives [1, a, b, 0], and a width of 2 gives [1,
            // a].
            if (mlFeaturesList.Count > pipelineInputTensorData)
            {
                mlFeaturesList = mlFeaturesList.Take(pipelineInputTensorData).ToList();
            }
            else if(mlFeaturesList.Count < pipelineInputTensorData)
            {
                for (var i = mlFeaturesList.Count; i < pipelineInputTensorData; i++)
                {
                    mlFeaturesList.Add(0);
                }
            }
            
            Tensor<float> pipelineInputTensor = new DenseTensor<float>(mlFeaturesList.ToArray(), [1, mlFeaturesList.Count]);
            var pipelineInputs = predictionModelPipeline.InputMetadata.Keys.ToArray();
            var pipelineWithDataInput = new List<NamedOnnxValue>
            {
                NamedOnnxValue.CreateFromTensor(pipelineInputs[0], pipelineInputTensor)
            };
            
            using var results = predictionModelPipeline.Run(pipelineWithDataInput);

            var dist = new List<float>();
            // Outputs are read in session order: index i below numberClassificationOutputs (10) is
            // a classification, and the rest are cost values.
            for (var i = 0; i < results.Count; i++)
            {
                var uncleanClassification1D = results.ElementAt(i).AsEnumerable<float>().ToArray();
                if (i < numberClassificationOutputs)
                {
                    // Values equal to float.MaxValue are dropped before softmax. If nothing
                    // remains, that output adds nothing, so the returned array can be shorter than
                    // the output count.
                    var cleanClassification1D = uncleanClassification1D.Where(v => v < float.MaxValue).ToArray();
                    var outputMethodProbability = DistributionService.GetSoftMaxDistribution(cleanClassification1D);
                    if (outputMethodProbability.Length != 0)
                    {
                        var argMaxVal = DistributionService.GetArgMaxOf(outputMethodProbability);
                        // Stores the winning class index, converted to float, rather than its
                        // probability.
                        dist.Add(argMaxVal);
                    }
                }
                else
                {
                    var cleanClassification1D = uncleanClassification1D.Where(v => v < float.MaxValue).ToArray();
                    if (cleanClassification1D.Length != 0)
                    {
                        // Cost Function, does not need to be softmaxed
                        dist.Add(cleanClassification1D.First());
                    }
                }
            }
            return dist.ToArray();
        }
        catch (Exception)
        {
            return null;
        }
    }
}
